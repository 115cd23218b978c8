/*
 * Holds a link's display text and its URI, set either through the constructor or afterwards.
 */
using System;

namespace ZentaRa.Model
{
    public class DocumentLink
    {
        public DocumentLink()
        {
        }

        public DocumentLink(string text, Uri url)
        {
            this.Text = text;
            this.Url = url;
        }

        public string Text { get; set; }
        public Uri Url { get; set; }
    }
}

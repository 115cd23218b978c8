/*
 * Extends the shared embedded-file model with a settable full path, which only the four-argument
 * constructor fills in, and a one-line label.
 */
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace ZentaRa.Model
{
  public class PublisherEmbeddedFile : EmbeddedFile
  {
    public PublisherEmbeddedFile()
    {
    }

    public PublisherEmbeddedFile(int id, string name, string source)
      : base(id, name, source)
    {
    }

    public PublisherEmbeddedFile(int id, string name, string source, string fullPath)
      : base(id, name, source)
    {
      FullPath = fullPath;
    }

    public string FullPath { get; set; }

    public override string ToString()
    {
      // With Id 3 and Name "logo" the label reads "EmbeddedFile 3: logo".
      return string.Format("EmbeddedFile {0}: {1}", Id, Name);
    }
  }
}

using System;
using System.Linq;
using CalsaLix.Common.Model;

namespace CalsaLix.Common
{
    /// <summary>
    /// Links inside a book. A section link is internal://section/&lt;id&gt;, with
    /// internal://section/XX for a link whose section is not chosen yet. A link to an embedded
    /// file is embedded://file/&lt;id&gt;; its scheme does not start with "internal", since the
    /// build's link check accepts only sections under that scheme.
    /// </summary>
    public static class InternalUri
    {
        public const string SectionScheme = "internal";
        public const string SectionHost = "section";
        public const string FileScheme = "embedded";
        public const string FileHost = "file";
        public const string Placeholder = "XX";

        public static Uri Build(Section section)
        {
            string id = section != null ? section.Id.ToString() : Placeholder;
            return new Uri(SectionScheme + "://" + SectionHost + "/" + id);
        }

        public static Uri Build(EmbeddedFile file)
        {
            return new Uri(FileScheme + "://" + FileHost + "/" + file.Id);
        }

        /// <summary>
        /// False for a null url, another kind of link, or a section the lookup does not know.
        /// </summary>
        public static bool TryParseSection<TSection>(Uri url, ISectionLookup lookup, out TSection section) where TSection : Section
        {
            section = null;
            int id;
            if (!TryParseId(url, SectionScheme, SectionHost, out id))
                return false;
            section = lookup.GetSectionById<TSection>(id);
            return section != null;
        }

        /// <summary>
        /// False for a null url, another kind of link, or a file the package does not hold.
        /// </summary>
        public static bool TryParseFile<TFile>(Uri url, Package package, out TFile file) where TFile : EmbeddedFile
        {
            file = null;
            int id;
            if (!TryParseId(url, FileScheme, FileHost, out id))
                return false;
            file = package.Files.OfType<TFile>().FirstOrDefault(f => f.Id == id);
            return file != null;
        }

        private static bool TryParseId(Uri url, string scheme, string host, out int id)
        {
            id = 0;
            if (url == null || !url.IsAbsoluteUri)
                return false;
            if (url.Scheme != scheme || url.Host != host)
                return false;
            return int.TryParse(url.LocalPath.TrimStart('/'), out id);
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using CalsaLix.Common.Model;

namespace CalsaLix.Schemas
{
    /// <summary>
    /// Writes the package manifest (package.xml) of a package and validates it against the
    /// package schema. Ids carry a prefix per kind (c, s, i, f) so they are valid XML ids; Source
    /// attributes are the paths of the files inside the package.
    /// </summary>
    public class PackageFileWriter
    {
        public static readonly XNamespace nsPackage = XNamespace.Get("http://projects.example/Schemas/Package/1");

        private const string SchemaResourceName = "CalsaLix.Schemas.Package.xsd";

        private List<ValidationEventArgs> _errors = new List<ValidationEventArgs>();

        public PackageFileWriter()
        {
        }

        /// <summary>
        /// The problems the last TryWrite found.
        /// </summary>
        public IEnumerable<ValidationEventArgs> Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// Writes the manifest to the output, which stays open. Returns false when validation
        /// found an error; the document is written either way.
        /// </summary>
        public bool TryWrite(Package package, Stream output)
        {
            _errors = new List<ValidationEventArgs>();

            XDocument document = BuildDocument(package);
            document.Validate(LoadSchemas(), (sender, e) => _errors.Add(e));

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "   ";
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                document.Save(writer);
            }

            return !_errors.Any(error => error.Severity == XmlSeverityType.Error);
        }

        private static XmlSchemaSet LoadSchemas()
        {
            XmlSchemaSet schemas = new XmlSchemaSet();
            using (Stream stream = typeof(PackageFileWriter).Assembly.GetManifestResourceStream(SchemaResourceName))
            using (XmlReader reader = XmlReader.Create(stream))
            {
                schemas.Add(null, reader);
            }
            return schemas;
        }

        private static XDocument BuildDocument(Package package)
        {
            return new XDocument(
                new XElement(nsPackage + "Package",
                    Attr("Name", package.Name),
                    Attr("Id", package.ProjectGuid.ToString()),
                    Attr("Publisher", package.Publisher),
                    Attr("Copyright", package.Copyright),
                    Attr("ProjectVersion", package.Version),
                    Attr("Family", package.Family),
                    Attr("ProjectUrl", package.ProductUrl != null ? package.ProductUrl.ToString() : null),
                    Attr("TitleSectionRef", package.TitleSectionId != null ? "s" + package.TitleSectionId : null),
                    Attr("BookspineImageRef", package.BookspineImageId != null ? "i" + package.BookspineImageId : null),
                    Attr("StylesFile", package.StylesFile),
                    new XElement(nsPackage + "Chapters",
                        from chapter in package.Chapters
                        select new XElement(nsPackage + "Chapter",
                            Attr("Id", "c" + chapter.Id),
                            Attr("Name", chapter.Title),
                            from section in chapter.Sections
                            select new XElement(nsPackage + "Section",
                                Attr("Id", "s" + section.Id),
                                Attr("Name", section.Title),
                                Attr("Source", PathInPackage("Sections", section.Source))))),
                    new XElement(nsPackage + "Images",
                        from image in package.Images
                        select new XElement(nsPackage + "Image",
                            Attr("Id", "i" + image.Id),
                            Attr("Name", image.Name),
                            Attr("Source", PathInPackage("Images", image.Source)))),
                    new XElement(nsPackage + "Files",
                        from file in package.Files
                        select new XElement(nsPackage + "File",
                            Attr("Id", "f" + file.Id),
                            Attr("Name", file.Name),
                            Attr("Source", PathInPackage("Files", file.Source))))));
        }

        /// <summary>
        /// Null for a null value, so that XElement leaves the attribute out.
        /// </summary>
        private static XAttribute Attr(string name, string value)
        {
            return value != null ? new XAttribute(name, value) : null;
        }

        private static string PathInPackage(string folder, string source)
        {
            return source != null ? folder + "/" + source : null;
        }
    }
}

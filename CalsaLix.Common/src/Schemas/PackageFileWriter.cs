/*
 * Turns a Package into an XML manifest, checks it against an XSD read from an embedded resource,
 * and writes it out indented. In TryWrite, BuildDocument makes the tree, Validate collects each
 * schema message into _errors, and the document is saved either way. Only Error-severity messages
 * make the result false. Optional values become attributes only when they are non-null.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using CalsaLix.Common.Model;
using CalsaLix.Common.Xml;

namespace CalsaLix.Schemas
{
    /// <summary>
    /// Writes the package manifest (package.xml) of a package and validates it against the
    /// package schema. Ids carry a prefix per kind (c, s, i, f) so they are valid XML ids; Source
    /// attributes are the paths of the files inside the package.
    /// </summary>
    public class PackageFileWriter
    {
        /// <summary>
        /// Every element of the manifest is created in this namespace.
        /// </summary>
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
            // Each call gets a fresh list, so Errors reports only this run. A list that Errors
            // handed out earlier keeps the old messages.
            _errors = new List<ValidationEventArgs>();

            XDocument document = BuildDocument(package);
            // Validation runs on the in-memory tree before saving. Because a handler is given,
            // Validate collects each message there instead of throwing on the first one.
            document.Validate(LoadSchemas(), (sender, e) => _errors.Add(e));

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "   ";
            // Disposing the XmlWriter flushes it. Default settings leave CloseOutput false, so the
            // caller's stream stays open.
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                document.Save(writer);
            }

            // Warnings stay in Errors but do not fail the write.
            return !_errors.Any(error => error.Severity == XmlSeverityType.Error);
        }

        private static XmlSchemaSet LoadSchemas()
        {
            XmlSchemaSet schemas = new XmlSchemaSet();
            // The schema is read again on each call. Passing null as the target namespace lets the
            // set take it from the schema itself.
            using (Stream stream = typeof(PackageFileWriter).Assembly.GetManifestResourceStream(SchemaResourceName))
            using (XmlReader reader = XmlReader.Create(stream))
            {
                schemas.Add(null, reader);
            }
            return schemas;
        }

        private static XDocument BuildDocument(Package package)
        {
            // Ids get a kind prefix, e.g. "c3", "s12", "i5" or "f2". The title section and
            // bookspine image are written as references with the same prefixes, so TitleSectionId
            // 12 gives TitleSectionRef "s12". The ProjectGuid and each Id attribute are always
            // written. Null strings, a null ProductUrl and a null Source drop their attribute
            // through MaybeToAttr.
            return new XDocument(
                new XElement(nsPackage + "Package",
                    package.Name.MaybeToAttr("Name"),
                    new XAttribute("Id", package.ProjectGuid),
                    package.Publisher.MaybeToAttr("Publisher"),
                    package.Copyright.MaybeToAttr("Copyright"),
                    package.Version.MaybeToAttr("ProjectVersion"),
                    package.Family.MaybeToAttr("Family"),
                    package.ProductUrl.MaybeToAttr("ProjectUrl"),
                    (package.TitleSectionId != null ? "s" + package.TitleSectionId : null).MaybeToAttr("TitleSectionRef"),
                    (package.BookspineImageId != null ? "i" + package.BookspineImageId : null).MaybeToAttr("BookspineImageRef"),
                    package.StylesFile.MaybeToAttr("StylesFile"),
                    new XElement(nsPackage + "Chapters",
                        from chapter in package.Chapters
                        select new XElement(nsPackage + "Chapter",
                            new XAttribute("Id", "c" + chapter.Id),
                            chapter.Title.MaybeToAttr("Name"),
                            from section in chapter.Sections
                            select new XElement(nsPackage + "Section",
                                new XAttribute("Id", "s" + section.Id),
                                section.Title.MaybeToAttr("Name"),
                                PathInPackage("Sections", section.Source).MaybeToAttr("Source")))),
                    new XElement(nsPackage + "Images",
                        from image in package.Images
                        select new XElement(nsPackage + "Image",
                            new XAttribute("Id", "i" + image.Id),
                            image.Name.MaybeToAttr("Name"),
                            PathInPackage("Images", image.Source).MaybeToAttr("Source"))),
                    new XElement(nsPackage + "Files",
                        from file in package.Files
                        select new XElement(nsPackage + "File",
                            new XAttribute("Id", "f" + file.Id),
                            file.Name.MaybeToAttr("Name"),
                            PathInPackage("Files", file.Source).MaybeToAttr("Source")))));
        }

        /// <summary>
        /// For example, ("Images", "cover.png") gives "Images/cover.png". A null source stays null,
        /// so the Source attribute is left out.
        /// </summary>
        private static string PathInPackage(string folder, string source)
        {
            return source != null ? folder + "/" + source : null;
        }
    }
}

/*
 * Checks that PackageFileWriter writes a manifest that the embedded Package.xsd accepts, and that
 * it returns false with errors when the package breaks the schema. MakePackage builds a fresh
 * package for each test.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using CalsaLix.Common.Model;
using CalsaLix.Schemas;
using Xunit;
using ZentaRa.Model;

namespace ZentaRa.Tests
{
    public class PackageFileWriterTests
    {
        private static Package MakePackage()
        {
            // TitleSectionId 1 and BookspineImageId 1 match section 1 and image 1 below; the
            // second test breaks the first by using 99.
            var package = new Package { Name = "Book", Publisher = "Me", TitleSectionId = 1, BookspineImageId = 1 };
            package.Chapters.Add(new PublisherChapter(1, "One", new PublisherSection(1, "Title", "title.xaml"), new PublisherSection(2, "Two", "two.xaml")));
            package.Chapters.Add(new PublisherChapter(2, "Empty"));
            package.Images.Add(new PublisherImage(1, "Spine", "spine.png"));
            package.Files.Add(new PublisherEmbeddedFile(1, "Map", "map.pdf"));
            return package;
        }

        [Fact]
        public void TryWrite_WritesManifestItsSchemaAccepts()
        {
            var writer = new PackageFileWriter();
            var output = new MemoryStream();

            Assert.True(writer.TryWrite(MakePackage(), output));
            Assert.Empty(writer.Errors);

            // Rewind so loading starts at the first written byte.
            output.Position = 0;
            var schemas = new XmlSchemaSet();
            // The schema is loaded by resource name from the writer's assembly and validated
            // separately, not through the writer.
            using (Stream xsd = typeof(PackageFileWriter).Assembly.GetManifestResourceStream("CalsaLix.Schemas.Package.xsd"))
                schemas.Add(null, XmlReader.Create(xsd));
            var document = XDocument.Load(output);
            int problems = 0;
            // Warnings and errors both count, so any validation message fails the test.
            document.Validate(schemas, (sender, e) => problems++);
            Assert.Equal(0, problems);
            // Expects two Section elements from chapter one, one Image and one File, all in the
            // writer's namespace; the empty chapter adds no Section.
            Assert.Equal(new[] { 2, 1, 1 }, new[] { "Section", "Image", "File" }.Select(name => document.Descendants(PackageFileWriter.nsPackage + name).Count()));
        }

        [Fact]
        public void TryWrite_ReportsErrorForPackageBreakingSchema()
        {
            var package = MakePackage();
            package.TitleSectionId = 99;
            var writer = new PackageFileWriter();

            Assert.False(writer.TryWrite(package, new MemoryStream()));
            Assert.Contains(writer.Errors, error => error.Severity == XmlSeverityType.Error);
        }
    }
}

/*
 * Builds a Project from an XML project file. It reads the text through the file system, parses it,
 * and fills the project's properties from attributes on the root element. Working directories are
 * derived under the folder that holds the file. It then adds chapters with their sections, images
 * and embedded files. Last, it marks each section with whether its source file exists. Ids are
 * parsed with ReadId, which drops the first character of the attribute value and parses the rest
 * as an int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using ZentaRa.Model;
using CalsaLix.Common;
using System.IO;

namespace ZentaRa.Services
{
    [Export(typeof(IProjectReader))]
    public class ProjectReader : IProjectReader
    {
        /// <summary>
        /// Set by composition; used both to read the project text and to check that section files
        /// exist.
        /// </summary>
        [Import]
        public IFileSystem FileSystem { private get; set; }

        // Read XML file and populate
        public Project ReadProjectFile(string fileName)
        {
            // where all files...assume fully-qualified path
            var text = FileSystem.ReadAllText(fileName);
            // Malformed XML makes XDocument.Parse throw an XmlException, and no project is
            // returned.
            var document = XDocument.Parse(text);

            // The Guid constructor throws a FormatException if the id attribute is not a GUID
            // string. The title section and bookspine image ids stay null when their attributes
            // are absent.
            var project = new Project
            {
                ProjectFile = fileName,
                RootPath = Path.GetDirectoryName(fileName),
                Name = document.Root.GetRequiredAttribute(ProjectFileConstants.nName),
                ProjectGuid = new Guid(document.Root.GetRequiredAttribute(ProjectFileConstants.nId)),
                OutputFile = document.Root.GetRequiredAttribute(ProjectFileConstants.nOutputFile),
                Publisher = document.Root.GetOptionalAttribute(ProjectFileConstants.nPublisher),
                Copyright = document.Root.GetOptionalAttribute(ProjectFileConstants.nCopyright),
                Version = document.Root.GetOptionalAttribute(ProjectFileConstants.nProjectVersion),
                Family = document.Root.GetOptionalAttribute(ProjectFileConstants.nFamily),
                TitleSectionId = document.Root.Attribute(ProjectFileConstants.nTitleSectionRef).TryReadId(),
                BookspineImageId = document.Root.Attribute(ProjectFileConstants.nBookspineImageRef).TryReadId(),
                StylesFile = document.Root.GetOptionalAttribute(ProjectFileConstants.nStylesFile)
            };
            // The publish path defaults to a "Publish" folder under the root. With root
            // "C:\Books\A" it becomes "C:\Books\A\Publish". If the attribute holds a rooted path,
            // Path.Combine returns that path unchanged.
            project.PublishPath = Path.Combine(project.RootPath, document.Root.GetOptionalAttribute(ProjectFileConstants.nPublishPath) ?? "Publish");
            project.SectionsPath = Path.Combine(project.RootPath, SectionIOServiceBase.SectionRelativePath);
            project.ImagesPath = Path.Combine(project.RootPath, ImageIOServiceBase.ImagesRelativePath);
            project.FilesPath = Path.Combine(project.RootPath, EmbeddedFileIO.RelativePath);

            var productUrl = document.Root.GetOptionalAttribute(ProjectFileConstants.nProjectUrl);
            Uri url;
            // A URL that is relative or malformed is ignored without error, and ProductUrl is left
            // unset.
            if ((!String.IsNullOrEmpty(productUrl)) && (Uri.TryCreate(productUrl, UriKind.Absolute, out url)))
                project.ProductUrl = url;

            // Read chapters and sections
            ReadChapters(project, document.Root.Element(ProjectFileConstants.nChapters));

            // Read images
            ReadImages(project, document.Root.Element(ProjectFileConstants.nImages));

            // Read embedded files
            ReadFiles(project, document.Root.Element(ProjectFileConstants.nFiles));

            // Validate sections exist...
            ValidateSections(project.RootPath, project.AllSections.Cast<PublisherSection>());

            return project;
        }

        // Check that source files exist for all sections.
        public void ValidateSections(string projectRoot, IEnumerable<PublisherSection> sections)
        {
            foreach (var section in sections)
            {
                // A missing source file only sets this flag and does not stop loading.
                section.IsFilePresent = FileSystem.FileExists(section.FullPath);
            }
        }

        // Reads the set of chapters from the XML file
        private void ReadChapters(Project project, XElement chaptersElement)
        {
            // If the file has no chapters element, the project has no chapters.
            if (chaptersElement == null)
                return;

            // Every child element is read as a chapter, whatever its name. Chapters are built one
            // at a time as the loop enumerates and are added in document order.
            var chapters = chaptersElement.Elements().Select(chapterElement => ReadChapter(chapterElement, project));
            foreach (var chapter in chapters)
            {
                project.Chapters.Add(chapter);
            }
        }

        private PublisherChapter ReadChapter(XElement chapterElem, Project project)
        {
            var chapter = new PublisherChapter(chapterElem.Attribute(ProjectFileConstants.nId).ReadId(), 
                chapterElem.Attribute(ProjectFileConstants.nName).Value,
                ReadSections(project, chapterElem));

            return chapter;
        }

        // Reads the set of Sections for a chapter from the XML file
        private IEnumerable<PublisherSection> ReadSections(Project project, XElement xElement)
        {
            // This sequence is lazy. ReadSection runs only when the sequence is enumerated, and
            // each enumeration creates new section objects.
            var sections = xElement.Elements(ProjectFileConstants.nSection).Select(sectionElement => ReadSection(project, sectionElement));
            return sections;
        }

        // Reads a section from the XML file
        private PublisherSection ReadSection(Project project, XElement sectionElement)
        {
            var sourceFilename = sectionElement.GetRequiredAttribute(ProjectFileConstants.nSource);
            var section = new PublisherSection(sectionElement.Attribute(ProjectFileConstants.nId).ReadId(), sectionElement.Attribute(ProjectFileConstants.nName).Value, sourceFilename);
            
            section.BeginInit();
            // SectionsPath must already be set on the project, which is why the path assignments
            // run before ReadChapters.
            section.FullPath = Path.Combine(project.SectionsPath, sourceFilename);

            // If there are any author notes...
            var notesElement = sectionElement.Element(ProjectFileConstants.nNotes);
            if (notesElement != null)
            {
                // Value joins all text inside the notes element, including text in nested
                // elements.
                section.AuthorNotes = notesElement.Value;
            }

            section.EndInit();

            return section;
        }

        private void ReadImages(Project project, XElement xElement)
        {
            if (xElement == null)
                return;

            // Gives the same folder as project.ImagesPath.
            var fullBasePath = Path.Combine(project.RootPath, ImageIOServiceBase.ImagesRelativePath);
            var images = xElement.Elements(ProjectFileConstants.nImage).Select(imgElem => ReadImage(fullBasePath, imgElem));

            images.Run(project.Images.Add);
        }

        private PublisherImage ReadImage(string fullBasePath, XElement imgElem)
        {
            var sourceFilename = imgElem.GetRequiredAttribute(ProjectFileConstants.nSource);
            var img = new PublisherImage
            {
                Id = imgElem.Attribute(ProjectFileConstants.nId).ReadId(),
                Name = imgElem.GetOptionalAttribute(ProjectFileConstants.nName),
                Source = sourceFilename,
                FullPath = Path.Combine(fullBasePath, sourceFilename)
            };
            return img;
        }

        // Reads the embedded files for the project
        private void ReadFiles(Project project, XElement xElement)
        {
            if (xElement == null)
                return;

            // Gives the same folder as project.FilesPath.
            var fullBasePath = Path.Combine(project.RootPath, EmbeddedFileIO.RelativePath);
            var files = xElement.Elements(ProjectFileConstants.nFile).Select(fileElem => ReadFile(fullBasePath, fileElem));

            files.Run(project.Files.Add);
        }

        private PublisherEmbeddedFile ReadFile(string fullBasePath, XElement fileElem)
        {
            var sourceFilename = fileElem.GetRequiredAttribute(ProjectFileConstants.nSource);
            var file = new PublisherEmbeddedFile
            {
                Id = fileElem.Attribute(ProjectFileConstants.nId).ReadId(),
                Name = fileElem.GetOptionalAttribute(ProjectFileConstants.nName),
                Source = sourceFilename,
                FullPath = Path.Combine(fullBasePath, sourceFilename)
            };
            return file;
        }
    }
}

/*
 * Serializes a Project to its XML project file and saves the sections that changed.
 * WriteProjectFile builds an XDocument through BuildProjectDocument, writes it through the
 * imported file system, then passes each dirty section to the imported section writer, so both
 * imports must be set before the first call. The document is one project element whose attributes
 * and chapter, image and file children come from small builders. Those builders return null when
 * there is nothing to write, and LINQ to XML ignores null content, so absent values leave no
 * attribute or element. Ids get a one-letter prefix per kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZentaRa.Model;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using CalsaLix.Common.Xml;
using CalsaLix.Schemas;

using System.ComponentModel.Composition;

namespace ZentaRa.Services
{
	[Export(typeof(IProjectWriter))]
	public class ProjectWriter : IProjectWriter
	{
		#region FileSystemService

		[Import]
		public IFileSystem FileSystem { private get; set; }

		#endregion

		#region SectionSerializer

		[Import]
		public ISectionWriter SectionWriter { private get; set; }

		#endregion

		/// <summary>
		/// The project file is written before any section, so if writing it throws, no dirty
		/// section is saved.
		/// </summary>
		public void WriteProjectFile(Project project)
		{
			XDocument document = this.BuildProjectDocument(project);
			var settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = System.Text.Encoding.UTF8;

			FileSystem.WriteXmlToFile(project.ProjectFile, document);

			foreach (PublisherSection section in project.DirtySections)
			{
				this.SectionWriter.WriteSection(section);
			}
		}

		#region Project Xml Rendering

		public XDocument BuildProjectDocument(Project project)
		{
			// PublishPath must be RootPath plus one separator and the rest. For example, RootPath
			// C:\Book with PublishPath C:\Book\out gives "out". The prefix is not checked, and a
			// PublishPath shorter than RootPath plus one character makes Remove throw
			// ArgumentOutOfRangeException.
			string relativePublishPath = project.PublishPath.Remove(0, project.RootPath.Length+1);

			XDocument document = new XDocument(
				new XElement(
					ProjectFileConstants.nProject,
						new XAttribute(ProjectFileConstants.nName, project.Name),
						new XAttribute(ProjectFileConstants.nId, project.ProjectGuid),
						new XAttribute(ProjectFileConstants.nOutputFile, project.OutputFile),
						project.Publisher.MaybeToAttr(ProjectFileConstants.nPublisher),
						project.Copyright.MaybeToAttr(ProjectFileConstants.nCopyright),
						project.Version.MaybeToAttr(ProjectFileConstants.nProjectVersion),
						project.Family.MaybeToAttr(ProjectFileConstants.nFamily),
						project.ProductUrl.MaybeToAttr(ProjectFileConstants.nProjectUrl),
						new XAttribute(ProjectFileConstants.nPublishPath, relativePublishPath),
						project.StylesFile.MaybeToAttr(ProjectFileConstants.nStylesFile),
						BuildBookspineImageAttr(project),
						BuildTitleSectionAttr(project),
						BuildChapters(project.Chapters),
						BuildImages(project.Images),
						BuildFiles(project.Files)
				));

			return document;
		}
    
  	/// <summary>
  	/// Uses the same "i" prefix as image ids, so bookspine image 7 becomes "i7" and matches the id
  	/// on that image's element.
  	/// </summary>
  	private static XAttribute BuildBookspineImageAttr(Project project)
		{
			if (project.BookspineImageId != null)
			{
				return new XAttribute(ProjectFileConstants.nBookspineImageRef, GetImageId(project.BookspineImageId.Value));
			}

			return null;
		}

		/// <summary>
		/// Uses the same "s" prefix as section ids, so the reference matches the id written on the
		/// section element.
		/// </summary>
		private static XAttribute BuildTitleSectionAttr(Project project)
		{
			if (project.TitleSectionId != null)
			{
				return new XAttribute(ProjectFileConstants.nTitleSectionRef, GetSectionId(project.TitleSectionId.Value));
			}

			return null;
		}

		/// <summary>
		/// Each chapter must be a PublisherChapter or Cast throws InvalidCastException. XElement
		/// enumerates the lazy query at construction.
		/// </summary>
		private XElement BuildChapters(ObservableCollection<Chapter> chapters)
		{
			if (!chapters.Any())
			{
				return null;
			}

			return new XElement(
				ProjectFileConstants.nChapters,
				from chapter in chapters.Cast<PublisherChapter>()
				select BuildChapter(chapter));
		}

		private XElement BuildChapter(PublisherChapter chapter)
		{
			return new XElement(
				ProjectFileConstants.nChapter,
				new XAttribute(ProjectFileConstants.nId, GetChapterId(chapter)),
				new XAttribute(ProjectFileConstants.nName, chapter.Title),
				BuildSections(chapter.Sections));
		}

		/// <summary>
		/// Returns the section elements themselves with no wrapper, so they sit directly inside the
		/// chapter element. Null for an empty chapter adds nothing.
		/// </summary>
		private IEnumerable<XElement> BuildSections(IEnumerable<Section> sections)
		{
			if (sections.Count() == 0)
			{
				return null;
			}

			return from section in sections.Cast<PublisherSection>()
							select BuildSection(section);
		}

		private XElement BuildSection(PublisherSection section)
		{
			// Notes that are only whitespace are dropped. Non-blank notes are written untrimmed
			// inside CDATA, so markup characters in them need no escaping.
			string trimmed = (section.AuthorNotes ?? string.Empty).Trim();
			XElement notesElement = null;
			if (string.IsNullOrEmpty(trimmed) == false)
			{
				notesElement = new XElement(ProjectFileConstants.nNotes, new XCData(section.AuthorNotes));
			}

			return new XElement(
				ProjectFileConstants.nSection,
					new XAttribute(ProjectFileConstants.nId, GetSectionId(section)),
					new XAttribute(ProjectFileConstants.nName, section.Title),
					new XAttribute(ProjectFileConstants.nSource, section.Source),
					notesElement);
		}

		private XElement BuildImages(IEnumerable<DocImage> images)
		{
			if (images.Count() == 0)
			{
				return null;
			}

			// The name attribute is left out for an unnamed image, while id and source are always
			// written.
			return new XElement(
				ProjectFileConstants.nImages,
				from img in images
				select new XElement(
					ProjectFileConstants.nImage,
					new XAttribute(ProjectFileConstants.nId, GetImageId(img)),
					img.Name != null ? new XAttribute(ProjectFileConstants.nName, img.Name) : null,
					new XAttribute(ProjectFileConstants.nSource, img.Source)));
		}

		private XElement BuildFiles(IEnumerable<EmbeddedFile> files)
		{
			// Unlike the chapter and image builders, this one also accepts a null collection.
			if (files == null || files.Count() == 0)
			{
				return null;
			}

			return new XElement(
				ProjectFileConstants.nFiles,
				from file in files
				select new XElement(
					ProjectFileConstants.nFile,
					new XAttribute(ProjectFileConstants.nId, GetFileId(file)),
					file.Name != null ? new XAttribute(ProjectFileConstants.nName, file.Name) : null,
					new XAttribute(ProjectFileConstants.nSource, file.Source)));
		}

		private static IEnumerable<XElement> BuildSectionRefs(IEnumerable<PublisherSection> sections)
		{
			return from section in sections
						 select BuildSectionRef(section);
		}

		private static XElement BuildSectionRef(PublisherSection section)
		{
			return new XElement(
				ProjectFileConstants.nSectionRef,
				new XAttribute(ProjectFileConstants.nIdRef, GetSectionId(section)));
		}

		/// <summary>
		/// Section 12 becomes "s12". The int overload builds the same string, so title-section
		/// references match.
		/// </summary>
		private static string GetSectionId(PublisherSection section)
		{
			// This ensures that an id doesn't fail xml validation by beginning with a number.
			return "s" + section.Id;
		}

		private static string GetSectionId(int id)
		{
			// This ensures that an id doesn't fail xml validation by beginning with a number.
			return "s" + id;
		}

		private static string GetChapterId(PublisherChapter chapter)
		{
			// This ensures that an id doesn't fail xml validation by beginning with a number.
			return "c" + chapter.Id;
		}

		private static string GetImageId(DocImage img)
		{
			// This ensures that an id doesn't fail xml validation by beginning with a number.
			return "i" + img.Id;
		}

		private static string GetImageId(int id)
		{
			// This ensures that an id doesn't fail xml validation by beginning with a number.
			return "i" + id;
		}

		private static string GetFileId(EmbeddedFile file)
		{
			// This ensures that an id doesn't fail xml validation by beginning with a number.
			return "f" + file.Id;
		}

		#endregion
	}
}

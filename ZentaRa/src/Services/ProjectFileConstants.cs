using System;
using System.Xml.Linq;

namespace ZentaRa.Services
{
    /// <summary>
    /// Contains constants used to manipulate the project files.
    /// </summary>
    public static class ProjectFileConstants
    {
        #region Constant Fields

        /// <summary>
        /// The extension used for project files.
        /// </summary>
        public const string FileExtension = ".shproj";

        /// <summary>
        /// The filter pattern used used for project files.
        /// </summary>
        public const string  FileExtensionPattern = "*" + FileExtension;

        /// <summary>
        /// The filter used for dialogs dealing in CalsaLix Publisher
        /// project files.
        /// </summary>
        public const string ProjectFileFilter =
            "Project Files (" + FileExtensionPattern + ")|" + FileExtensionPattern;
            
        #endregion

        #region XML Constants

        /// <summary>
        /// Project XML namespace.
        /// </summary>
        public static readonly XNamespace nsProject =
            XNamespace.Get("http://projects.example/Schemas/Project/1");

        /// <summary>
        /// Name of project file root elements.
        /// </summary>
        public static readonly XName nProject = nsProject + "Project";

        /// <summary>
        /// Name of section elements.
        /// </summary>
        public static readonly XName nSection = nsProject + "Section";

        /// <summary>
        /// Name of reference to section element.
        /// </summary>
        public static readonly XName nSectionRef = nsProject + "SectionRef";

        /// <summary>
        /// Name of chapters container
        /// </summary>
        public static readonly XName nChapters = nsProject + "Chapters";

        /// <summary>
        /// Name of chapter elements.
        /// </summary>
        public static readonly XName nChapter = nsProject + "Chapter";

        /// <summary>
        /// Name of Images container element.
        /// </summary>
        public static readonly XName nImages = nsProject + "Images";

        /// <summary>
        /// Name of Image element.
        /// </summary>
        public static readonly XName nImage = nsProject + "Image";

        /// <summary>
        /// Name of Files container element.
        /// </summary>
        public static readonly XName nFiles = nsProject + "Files";

        /// <summary>
        /// Name of File element.
        /// </summary>
        public static readonly XName nFile = nsProject + "File";

        /// <summary>
        /// Name of Notes element.
        /// </summary>
        public static readonly XName nNotes = nsProject + "Notes";

        
        /// <summary>
        /// Name of output file attribute.
        /// </summary>
        public static readonly XName nOutputFile = "OutputFile";

        /// <summary>
        /// Name of data element name attribute.
        /// </summary>
        public static readonly XName nName = "Name";

        /// <summary>
        /// Name of section source attribute.
        /// </summary>
        public static readonly XName nSource = "Source";

        /// <summary>
        /// Name of Id Attribute
        /// </summary>
        public static readonly XName nId = "Id";

        /// <summary>
        /// Name of reference Id attribute.
        /// </summary>
        public static readonly XName nIdRef = "IdRef";

        /// <summary>
        /// Name of registered section title id attribute.
        /// </summary>
        public static readonly XName nTitleSectionRef = "TitleSectionRef";

        /// <summary>
        /// Name of bookspine image reference attribute.
        /// </summary>
        public static readonly XName nBookspineImageRef = "BookspineImageRef";

        /// <summary>
        /// Name of publisher element.
        /// </summary>
        public static readonly XName nPublisher = "Publisher";

        /// <summary>
        /// Name of copyright element.
        /// </summary>
        public static readonly XName nCopyright = "Copyright";

        /// <summary>
        /// Name of project Url element.
        /// </summary>
        public static readonly XName nProjectUrl = "ProjectUrl";

        /// <summary>
        /// Name of family element.
        /// </summary>
        public static readonly XName nFamily = "Family";

        /// <summary>
        /// Name of project version element.
        /// </summary>
        public static readonly XName nProjectVersion = "ProjectVersion";

        /// <summary>
        /// Name of publish path element.
        /// </summary>
        public static readonly XName nPublishPath = "PublishPath";

        /// <summary>
        /// Name of StylesFile element.
        /// </summary>
        public static readonly XName nStylesFile = "StylesFile";     
        
        #endregion
    }
}

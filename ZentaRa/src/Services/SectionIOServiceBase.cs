using System.ComponentModel.Composition;
using CalsaLix.Common;
using ZentaRa.Model;


namespace ZentaRa.Services
{
    /// <summary>
    /// This class is a base class for any service which deals with sections.
    /// </summary>
    public abstract class SectionIOServiceBase : ServiceBase
    {
        /// <summary>
        /// Folder name, relative to the project, where section files are kept.
        /// </summary>
        public const string SectionRelativePath = "Sections";

        [Import]
        public IFileSystem FileSystem { protected get; set; }
    }
}

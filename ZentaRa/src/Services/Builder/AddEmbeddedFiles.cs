/*
 * Build step that turns each project file into a PackageFile and adds it to the build state.
 */
using System.Linq;
using ZentaRa.Model;
using System.Windows.Documents;
using CalsaLix.Common.Model;
using System.IO;
using CalsaLix.Common;

namespace ZentaRa.Services.Builder
{
    public class AddEmbeddedFiles : IBuildStep
    {
        #region IBuildStep Members

        public void Build(BuildState buildState)
        {
            // Example: Source img\a.png yields PackageFile(RootPath\Files\img\a.png,
            // Files\img\a.png), and Run passes each PackageFile to buildState.AddFile.
            buildState.Project.Files
                .Select(file=> new PackageFile(Path.Combine(buildState.Project.RootPath, EmbeddedFileIO.RelativePath, file.Source), Path.Combine("Files", file.Source)))
                .Run(buildState.AddFile);
        }

        #endregion
    }
}

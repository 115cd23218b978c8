using ZentaRa.Model;
using System.IO;

namespace ZentaRa.Services.Builder
{
    /// <summary>
    /// Add styles file as published file.
    /// </summary>
    public class AddStyles : IBuildStep
    {
        #region IBuildStep Members

        /// <summary>
        /// Builds project.
        /// </summary>
        /// <param name="buildState">Publisher build state.</param>
        public void Build(BuildState buildState)
        {
            // Add styles file to package
            if (buildState.Project.StylesFile != null)
            {
                // The styles file is stored relative to the project root, and that same relative
                // path is used as its name inside the package.
                string stylesPath = Path.Combine(buildState.Project.RootPath, buildState.Project.StylesFile);

                buildState.AddFile(new PackageFile(stylesPath, buildState.Project.StylesFile));
            }
        }

        #endregion
    }
}

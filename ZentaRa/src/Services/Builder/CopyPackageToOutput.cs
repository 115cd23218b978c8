/*
 * Copies the built output file from the working directory into the project's publish directory,
 * creating that directory first. It then records an Info build message that names the copied file
 * and points at the copy.
 */
using System.ComponentModel.Composition;
using System.IO;
using ZentaRa.Model;
using CalsaLix.Common;

namespace ZentaRa.Services.Builder
{
    class CopyPackageToOutput : IBuildStep, INeedsComposition
    {
        /// <summary>
        /// Set by composition; Build calls it directly, so it must be filled before Build runs.
        /// </summary>
        [Import]
        public IFileSystem FileSystem { private get; set; }

        public void Build(BuildState buildState)
        {
            var sourcePath = Path.Combine(buildState.WorkingPath, buildState.Project.OutputFile);
            var destPath = Path.Combine(buildState.Project.PublishPath, buildState.Project.OutputFile);

            // The directory is created before the copy so the copy also works when the publish
            // path does not exist yet.
            FileSystem.CreateDirectoryIfNeeded(buildState.Project.PublishPath);

            FileSystem.FileCopy(sourcePath, destPath);

            buildState.AddBuildMessage(new BuildMessage
                                           {
                                               MessageLevel = MessageLevel.Info,
                                               Message = string.Format("Copied {0} to {1}", 
                                                    buildState.Project.OutputFile, 
                                                    buildState.Project.PublishPath),
                                               ExternalFile = destPath
                                           });
        }
    }
}

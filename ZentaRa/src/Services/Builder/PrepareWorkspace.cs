/*
 * Build step that points the build state's working path at a Build folder under the project root,
 * then makes sure that folder exists and is empty.
 */
using ZentaRa.Model;
using CalsaLix.Common;
using System.ComponentModel.Composition;
using System.IO;

namespace ZentaRa.Services.Builder
{
   public class PrepareWorkspace : IBuildStep, INeedsComposition
   {
      public const string RelativeBuildPath = "Build";

      [Import]
      public IFileSystem FileSystem { private get; set; }

      public void Build(BuildState buildState)
      {
         buildState.WorkingPath = Path.Combine(buildState.Project.RootPath, RelativeBuildPath);

         // The folder is created before it is cleared, so the clear always has a directory to work
         // on.
         FileSystem.CreateDirectoryIfNeeded(buildState.WorkingPath);
         FileSystem.ClearDirectory(buildState.WorkingPath);
      }
   }
}

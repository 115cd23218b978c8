/*
 * Writes each file collected in the build state into one zip package in the working folder, then
 * adds an info message with the file count.
 */
using System.IO;
using ZentaRa.Model;
using CalsaLix.Common;
using System.ComponentModel.Composition;
using ICSharpCode.SharpZipLib.Zip;
using System.Linq;

namespace ZentaRa.Services.Builder
{
    class CreatePackage : IBuildStep, INeedsComposition
    {
        [Import]
        public IFileSystem FileSystem { get; private set; }

        public void Build(BuildState buildState)
        {
            var packageFile = Path.Combine(buildState.WorkingPath, buildState.Project.OutputFile);

            using (var output = FileSystem.CreateFileForWriting(packageFile))
            using (var zip = new ZipOutputStream(output))
            {
                foreach (var file in buildState.Files)
                {
                    // Each file is stored under its PathInZip name, and its whole source file is
                    // read into memory before being written as that entry.
                    var entry = new ZipEntry(file.PathInZip);
                    zip.PutNextEntry(entry);
                    var contents = FileSystem.ReadAllBytes(file.SourceFile);
                    zip.Write(contents, 0, contents.Length);
                }
            }

            // This runs after both using blocks have closed, so the zip is finished before the
            // message is added.
            buildState.AddBuildMessage(new BuildMessage{MessageLevel = MessageLevel.Info, Message = string.Format("Packaged {0} files", buildState.Files.Count())});

        }
    }
}

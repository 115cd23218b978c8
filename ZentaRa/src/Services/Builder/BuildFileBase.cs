/*
 * Base for build steps that each produce one file in the working folder. Build creates the target
 * file through the imported file system and lets the subclass write into the stream. It then logs
 * an info message and registers the file in the package under its relative name. Any exception
 * becomes an error message instead, and the file is not registered.
 */
using System;
using System.ComponentModel.Composition;
using ZentaRa.Model;
using System.IO;

namespace ZentaRa.Services.Builder
{
    abstract class BuildFileBase : IBuildStep, INeedsComposition
    {
        abstract protected void BuildFile(BuildState buildState, Stream stream);

        [Import] public CalsaLix.Common.IFileSystem FileSystem { private get; set; }

        private string _targetFile;

        protected BuildFileBase(String targetFile)
        {
            _targetFile = targetFile;
        }

        public void Build(BuildState buildState)
        {
            try
            {
                String fullPath = Path.Combine(buildState.WorkingPath, _targetFile);
                // The using block closes the stream before the file is registered, so the
                // subclass's output is complete when it is added.
                using (Stream outputStream = FileSystem.CreateFileForWriting(fullPath))
                {
                    BuildFile(buildState, outputStream);
                }

                BuildMessage statusMessage = new BuildMessage()
                {
                    MessageLevel = MessageLevel.Info,
                    Message = _targetFile + " built"
                };

                buildState.AddBuildMessage(statusMessage);
                buildState.AddFile(fullPath, _targetFile);
            }
            catch (Exception error)
            {
                BuildMessage statusMessage = new BuildMessage()
                {
                    MessageLevel = MessageLevel.Error,
                    Message = String.Format("Error building {0}: {1}", _targetFile, error.Message)
                };

                buildState.AddBuildMessage(statusMessage);
            }
        }
    }
}

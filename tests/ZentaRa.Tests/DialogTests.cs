/*
 * Exercises CreateProjectViewModel's validation and folder naming against the real file system.
 * The theory puts an optional file into a fresh temporary folder and reads errors through
 * IDataErrorInfo, where a non-null message means an error. It also checks that
 * CreateProjectCommand agrees. The fact checks how ProjectFolder follows Title and CreateFolder.
 */
using System.ComponentModel;
using System.IO;
using CalsaLix.Common;
using Xunit;
using ZentaRa.ViewModel.Dialogs;

namespace ZentaRa.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// The rows cover three cases. An empty folder allows creation. A folder already holding
        /// another .shproj file gives a folder error. An existing file with the project's own name
        /// gives a file error. Either error blocks the command.
        /// </summary>
        [Theory]
        [InlineData(null, "MyProject.shproj", false, false, true)]
        [InlineData("Other.shproj", "MyProject.shproj", true, false, false)]
        [InlineData("MyProject.txt", "MyProject.txt", false, true, false)]
        public void CreateProject_RefusesFolderWithProjectAndExistingFile(string existingFile, string projectFile, bool folderError, bool fileError, bool canCreate)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            if (existingFile != null)
                File.WriteAllText(Path.Combine(folder, existingFile), "");

            var viewModel = new CreateProjectViewModel { FileSystem = new FileSystem() };
            viewModel.ProjectFolder = folder;
            viewModel.ProjectFile = projectFile;
            var errors = (IDataErrorInfo)viewModel;

            Assert.Equal(folderError, errors[CreateProjectViewModel.ProjectFolderProperty] != null);
            Assert.Equal(fileError, errors[CreateProjectViewModel.ProjectFileProperty] != null);
            Assert.Equal(canCreate, viewModel.CreateProjectCommand.CanExecute(null));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CreateProject_FolderWithoutBackslashFollowsTitleAndCreateFolder()
        {
            // With CreateFolder true, the folder takes the new title. Turning CreateFolder off
            // leaves the folder empty.
            var viewModel = new CreateProjectViewModel("Old", "Old.shproj", "Old", true) { FileSystem = new FileSystem() };

            viewModel.Title = "New";
            Assert.Equal("New", viewModel.ProjectFolder);
            viewModel.CreateFolder = false;
            Assert.Equal("", viewModel.ProjectFolder);
        }
    }
}

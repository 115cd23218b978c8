/*
 * View model for a new-project dialog that keeps title, project file name and folder in step and
 * validates them. While CreateFolder is on, the folder's last segment is a path-safe copy of the
 * title, so changing the title or toggling the flag rewrites that segment. The file name follows
 * the title until the user gives it a base name that differs from the title. Errors are set on the
 * file and folder properties, and CanCreateProject repeats the same checks plus non-blank fields.
 * Creating only sends a success close message on the private messenger.
 */
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.MVVM.Services;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Input;

namespace ZentaRa.ViewModel.Dialogs
{
   public class CreateProjectViewModel : ViewModelBase
   {
      public const string TitleProperty            = "Title";
      public const string CreateFolderProperty     = "CreateFolder";
      public const string ProjectFolderProperty    = "ProjectFolder";
      public const string ProjectFileProperty      = "ProjectFile";
      public const string IncludeLicenseProperty   = "IncludeLicense";

      [Import]
      public IDialogService DialogService { private get; set; }

      [Import]
      public IFileSystem FileSystem { private get; set; }

      /// <summary>
      /// True once ProjectFile's base name no longer equals Title. While it is false, title changes
      /// regenerate the file name.
      /// </summary>
      private bool _fileChanged = false;

      public CreateProjectViewModel()
      {
         BrowseForFolderCommand = new BasicCommand("BrowseForFile", OnBrowseForFolder);
         CreateProjectCommand = new BasicCommand("CreateProject", OnCreateProject, CanCreateProject);
         SetValue(TitleProperty, "MyProject");
         SetValue(ProjectFileProperty, Path.ChangeExtension("MyProject", Services.ProjectFileConstants.FileExtension));
         // The default folder ends in MyProject to match the default title, because CreateFolder
         // starts on.
         SetValue(ProjectFolderProperty, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MyProject"));
         SetValue(CreateFolderProperty, true);
      }

      /// <summary>
      /// Writes the backing values directly with SetValue, so none of the setters' syncing or
      /// validation runs here.
      /// </summary>
      internal CreateProjectViewModel(string title, string fileName, string folder, bool createFolder, bool includeLicense = false)
      {
         SetValue(TitleProperty, title);
         SetValue(ProjectFileProperty, fileName);
         SetValue(ProjectFolderProperty, folder);
         SetValue(CreateFolderProperty, createFolder);
         SetValue(IncludeLicenseProperty, includeLicense);
      }

      /// <summary>
      /// Validation needs FileSystem, which is set only once imports are satisfied, so the first
      /// check happens here instead of in the constructor.
      /// </summary>
      protected override void HandleImportsSatisfied()
      {
         ValidateProjectFile();
         ValidateProjectFolder();
      }

      public string Title
      {
         get { return GetValue<string>(TitleProperty);  }
         set 
         { 
            if (SetValue(TitleProperty, value))
            {
               // Example: folder C:\Docs\Old with the title changed to A:B becomes C:\Docs\A_B,
               // since ':' is not valid in a file name.
               if (CreateFolder)
                  ProjectFolder = Path.Combine(GetFolderNameWithoutTitle(), GetPathSafeTitle());
               
               // The ProjectFile setter then recomputes _fileChanged, which stays false because
               // the new base name equals the title.
               if (!_fileChanged)
                  ProjectFile = Path.ChangeExtension(value, Services.ProjectFileConstants.FileExtension);
            }
         }
      }

      public bool CreateFolder
      {
         get { return GetValue<bool>(CreateFolderProperty); }
         set
         {
            if (SetValue(CreateFolderProperty, value))
            {
               // Turning the flag on appends the title segment, and turning it off strips the last
               // segment. Both use SetValue and bypass the ProjectFolder setter, so only the
               // folder check runs again and the file check does not.
               if (value)
               {
                  var pf = Path.Combine(ProjectFolder, GetPathSafeTitle());
                  SetValue(ProjectFolderProperty, pf);
               }
               else
               {
                  SetValue(ProjectFolderProperty, GetFolderNameWithoutTitle());
               }
               ValidateProjectFolder();
            }
         }
      }

      private string GetFolderNameWithoutTitle()
      {
         // Example: C:\Docs\MyProject yields C:\Docs.
         string foldWithTitle = ProjectFolder;
         return foldWithTitle.Substring(0, Math.Max(0, foldWithTitle.LastIndexOf('\\'))); // lop off the bit after the last '\', or all of it when there is none
      }

      private string GetPathSafeTitle()
      {
         return Title.Replace(Path.GetInvalidFileNameChars(), '_');
      }

      public string ProjectFolder
      {
         get { return GetValue<string>(ProjectFolderProperty); }
         set
         {
            if (SetValue(ProjectFolderProperty, value))
            {
               // The file-exists check combines folder and file name, so a folder change must run
               // it again too.
               ValidateProjectFolder();
               ValidateProjectFile();
            }
         }
      }

      public string ProjectFile
      {
         get { return GetValue<string>(ProjectFileProperty); }
         set
         {
            if (SetValue(ProjectFileProperty, value))
            {
               // Example: with title MyProject, a file named MyProject with any extension leaves
               // the flag false, while Other with an extension sets it true.
               _fileChanged = Title != Path.GetFileNameWithoutExtension(value);
               ValidateProjectFile();
            }
         }
      }

      internal void ValidateProjectFile()
      {
         if (DoesFileExist())
            SetError(ProjectFileProperty, "The file '{0}' already exists in '{1}'", ProjectFile, ProjectFolder);
         else
            ClearError(ProjectFileProperty);
      }

      /// <summary>
      /// The checks run in order, rooted path first and then an existing project file in the
      /// folder, and only the first failure is reported.
      /// </summary>
      internal void ValidateProjectFolder()
      {
         if (!FolderIsRooted())
            SetError(ProjectFolderProperty, "The path '{0}' must start with a drive letter (i.e. - \"C:\"", ProjectFolder);
         else if (AreThereAnyOtherProjectsInFolder())
            SetError(ProjectFolderProperty, "The folder '{0}' already has a SnipePublisher project.", ProjectFolder);
         else
            ClearError(ProjectFolderProperty);
      }

      public bool IncludeLicense
      {
         get { return GetValue<bool>(IncludeLicenseProperty); }
         set { SetValue(IncludeLicenseProperty, value); }
      }

      public ICommand BrowseForFolderCommand { get; private set; }
      public ICommand CreateProjectCommand { get; private set; }

      internal void OnBrowseForFolder()
      {
         string res = DialogService.ShowFolderBrowserDialog("Select Project Folder", ProjectFolder);

         // A null result leaves the folder as it was.
         if (res != null)
         {

            if (CreateFolder)
               ProjectFolder = Path.Combine(res, GetPathSafeTitle());
            else
               ProjectFolder = res;
         }
      }
      internal void OnCreateProject()
      {
         PrivateMessenger.Send(CloseDialogMessage.Success);
      }
      /// <summary>
      /// Reruns the checks instead of reading the stored errors, so the file system is queried each
      /// time this is evaluated.
      /// </summary>
      internal bool CanCreateProject()
      {
         return !string.IsNullOrWhiteSpace(Title)
            && !string.IsNullOrWhiteSpace(ProjectFile)
            && !string.IsNullOrWhiteSpace(ProjectFolder)
            && FolderIsRooted()
            && !DoesFileExist()
            && !AreThereAnyOtherProjectsInFolder();
      }

      private bool AreThereAnyOtherProjectsInFolder()
      {
         return FileSystem.AnyFilesExist(ProjectFolder, Services.ProjectFileConstants.FileExtensionPattern);
      }

      private bool FolderIsRooted()
      {
         return Path.IsPathRooted(ProjectFolder);
      }

      private bool DoesFileExist()
      {
         var fn = Path.Combine(ProjectFolder, ProjectFile);
         return FileSystem.FileExists(fn);
      }
   }
}

/*
 * Drives the main window by wiring commands to create, open, save, build and exit, and by reacting
 * to messages on two messengers. Services and navigation items arrive through composition imports,
 * so the work that needs them waits for HandleImportsSatisfied. The private messenger from the
 * view carries the loaded notice and shutdown requests. Broadcast project changes retitle the
 * window and hide the start page. Exit, closing a project and window shutdown all go through one
 * unsaved-changes prompt, and a flag keeps it from being asked twice.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Services;
using ZentaRa.Messages;
using ZentaRa.Model;
using ZentaRa.Services;
using ZentaRa.Services.Builder;
using ZentaRa.ViewModel.Dialogs;
using ZentaRa.ViewModel.NavigationItems;
using ZentaRa.ViewModel.Workspaces;

namespace ZentaRa.ViewModel
{
  public class MainWindowViewModel : ViewModelBase
  {
    /// <summary>
    /// Holds every exported navigation item; HandleImportsSatisfied sorts them and selects the
    /// first.
    /// </summary>
    [ImportMany]
    public INavigationItem[] NavigationItems { get; set; }

    [Import]
    public IMessenger BroadcastMessenger { private get; set; }

    [Import]
    public IDialogService DialogService { private get; set; }

    [Import]
    public IProjectService ProjectService { private get; set; }

    [Import]
    public IPackageBuilder PackageBuilder { private get; set; }

    [Import]
    public ISectionWriter SectionWriter { private get; set; }

    [Import]
    public ICommandLineService CommandLineService { private get; set; }

    [Import]
    public IDispatcherService DispatcherService { private get; set; }

    /// <summary>
    /// The getter and setter use this name as the key into the base class property store.
    /// </summary>
    public const string WindowTitleProperty = "WindowTitle";
    public string WindowTitle
    {
      get { return GetValue<string>(WindowTitleProperty); }
      set { SetValue(WindowTitleProperty, value); }
    }


    public const string StartPageProperty = "StartPage";
    public StartPageViewModel StartPage
    {
      get { return GetValue<StartPageViewModel>(StartPageProperty); }
      set { SetValue(StartPageProperty, value); }
    }

    public const string ShowStartPageProperty = "ShowStartPage";
    public bool ShowStartPage
    {
      get { return GetValue<bool>(ShowStartPageProperty); }
      set { SetValue(ShowStartPageProperty, value); }
    }

    public ICommand OpenProjectCommand { get; private set; }

    public ICommand OpenSpecificProjectCommand { get; private set; }

    public ICommand NewProjectCommand { get; private set; }

    public ICommand SaveProjectCommand { get; private set; }

    public ICommand BuildProjectCommand { get; private set; }

    public ICommand ExitCommand { get; private set; }

    public MainWindowViewModel()
    {
      // Kept until a project change replaces it with the project's name.
      WindowTitle = "Snipe Publisher";

      NewProjectCommand = new BasicCommand("NewProject", () => OnNewProject());
      OpenProjectCommand = new BasicCommand("OpenProject", () => OnOpenProject());
      // Can-execute is false for a null recent file, so the command is disabled when nothing is
      // selected.
      OpenSpecificProjectCommand = new BasicCommand<RecentFile>("OpenSpecificProject", OnOpenSpecificProject, CanOpenSpecificProject);
      SaveProjectCommand = new BasicCommand("SaveProject", OnSaveProject, CanSaveProject);
      BuildProjectCommand = new BasicCommand("BuildProject", OnBuildProject, CanBuildProject);
      ExitCommand = new BasicCommand("Exit", OnExit);

      // The start page's open command receives a recent file, so it is bound to the
      // specific-project command rather than to the file-dialog command.
      StartPage = new StartPageViewModel
      {
        NewProjectCommand = NewProjectCommand,
        OpenProjectCommand = OpenSpecificProjectCommand
      };

      ShowStartPage = true;
    }

    protected override void HandleImportsSatisfied()
    {
      if (NavigationItems != null)
      {
        // The second OrderBy is stable, so items end up sorted by DisplayOrder with ties sorted by
        // Title: (2,"A"),(1,"B"),(1,"A") becomes (1,"A"),(1,"B"),(2,"A").
        NavigationItems = NavigationItems.OrderBy(ni => ni.Title).OrderBy(ni => ni.DisplayOrder).ToArray();
        // If the array is empty, First throws.
        NavigationItems.First().IsSelected = true;
      }

      BroadcastMessenger.Register<ProjectChangedMessage>(msg =>
        {
          WindowTitle = String.Format("{0} - Snipe Publisher", msg.NewProject.Name);
          ShowStartPage = false;
          // Clears any error left by a failed command-line open.
          StartPage.ErrorMessage = null;
          HasActiveProject = true;
        });

      // Closing the current project (to open another) asks the same question as Exit.
      BroadcastMessenger.Register<CanCloseProjectMessage>(msg =>
        {
          if (!CheckForUnsavedChanges())
          {
            // This only ever lowers CanClose, so it never overrides a refusal already set on the
            // message.
            msg.CanClose = false;
          }
        });
    }

    protected override void OnSetMessenger()
    {
      base.OnSetMessenger();
      // Plain strings from the view go to OnMessageFromView, and shutdown requests go to
      // OnInitShutdown.
      PrivateMessenger.Register<string>(OnMessageFromView);
      PrivateMessenger.Register<InitShutdownMessage>(OnInitShutdown);
    }

    private void OnMessageFromView(string message)
    {
      switch (message)
      {
      case "MainWindowLoaded":

        // Only the first argument is used, as the project file path, and errors from opening it
        // are shown on the start page.
        if (CommandLineService.HasCommandLineArgs)
        {
          String[] args = CommandLineService.GetCommandLineArgs();

          ProjectService.OpenProject(args[0],
                                     error => StartPage.ErrorMessage = error);
        }
        break;

      default:
        // Ignore other messages from view
        break;
      }
    }

    private void OnNewProject()
    {
      CreateProjectViewModel viewModel = new CreateProjectViewModel();

      if (DialogService.ShowDialog(viewModel))
      {
        // The license checkbox maps to either OGL or None.
        ProjectService.CreateProject(viewModel.Title, viewModel.ProjectFolder, viewModel.ProjectFile, viewModel.IncludeLicense ? ProjectLicense.OGL : ProjectLicense.None);
      }
    }

    private void OnOpenProject()
    {
      string projectFileName = DialogService.ShowOpenFileDialog("Open Project", ProjectFileConstants.ProjectFileFilter);

      // A null result leaves the current project as it is.
      if (projectFileName != null)
      {
        ProjectService.OpenProject(projectFileName);
      }
    }

    private void OnOpenSpecificProject(RecentFile projectFile)
    {
      if (projectFile != null)
      {
        ProjectService.OpenProject(projectFile.File);
      }
    }

    private bool CanOpenSpecificProject(RecentFile projectFile)
    {
      return projectFile != null;
    }



    private void OnBuildProject()
    {
      // Each dirty section is written before the package is built.
      ProjectService.CurrentProject.DirtySections.Run(SectionWriter.WriteSection);

      // SingleOrDefault throws if more than one Build item is imported. With no Build item,
      // nothing is built, although the dirty sections have already been written.
      var buildPage = NavigationItems.SingleOrDefault(ni => ni is Build) as Build;

      if (buildPage != null)
      {
        buildPage.IsSelected = true;
        buildPage.SetProjectBuildState(PackageBuilder.BuildProject());
      }
    }

    private bool CanBuildProject()
    {
      // Both save and build stay disabled while no project is open or while the builder is busy.
      return ProjectService.CurrentProject != null && PackageBuilder.IsIdle;
    }


    private void OnSaveProject()
    {
      ProjectService.SaveProject();
    }

    private bool CanSaveProject()
    {
      return ProjectService.CurrentProject != null && PackageBuilder.IsIdle;
    }




    public const string HasActiveProjectProperty = "HasActiveProject";
    public bool HasActiveProject
    {
      get { return GetValue<bool>(HasActiveProjectProperty); }
      set { SetValue(HasActiveProjectProperty, value); }
    }

    /// <summary>
    /// Nothing resets this once it is set, so it stays true for the rest of this view model's life.
    /// </summary>
    bool _exitConfirmed;

    /// <summary>
    /// Returns true when closing may go ahead: when there is no project, no unsaved change, the
    /// answer is No, or the answer is Yes and the save call has returned. Only Cancel returns
    /// false, and any other result throws.
    /// </summary>
    bool CheckForUnsavedChanges()
    {
      if (ProjectService.CurrentProject != null && ProjectService.CurrentProject.HasUnsavedChanges)
      {
        MessageBoxResult result = DialogService.ShowMessageBox("Save project?", "Unsaved Changes", MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes);

        switch (result)
        {
        case MessageBoxResult.No:
          return true;
        case MessageBoxResult.Cancel:
          return false;
        case MessageBoxResult.Yes:
          OnSaveProject();
          return true;
        default:
          throw new InvalidOperationException("Unexpected dialog result: " + result);
        }
      }

      return true;
    }

    private void OnExit()
    {
      if (CheckForUnsavedChanges())
      {
        // The window only closes when the unsaved-changes check lets it go on; the shutdown that
        // follows does not ask again.
        _exitConfirmed = true;
        // The view receives the close request through the private messenger.
        PrivateMessenger.Send(CloseDialogMessage.Success);
      }
    }

    private void OnInitShutdown(InitShutdownMessage msg)
    {
      // A shutdown not started by Exit still gets the prompt, and choosing Cancel there stops it.
      if (!_exitConfirmed && !CheckForUnsavedChanges())
      {
        msg.CancelShutdown = true;
      }
    }
  }
}

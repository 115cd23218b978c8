/*
 * Workspace for editing sections, made of a tabbed set of section editors and a sidebar that
 * receives the same tab collection as its SectionEditors. After composition supplies the broadcast
 * messenger, each project change clears all open tabs and shows chapters and sections again.
 * Requests to edit a section are passed on to the sidebar.
 */
using System.ComponentModel.Composition;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;
using ZentaRa.Messages;
using ZentaRa.Model;
using ZentaRa.ViewModel.Sidebars;

namespace ZentaRa.ViewModel.Workspaces
{
  public class SectionsWorkspaceViewModel : WorkspaceViewModelBase, IHasBroadcastMessenger
  {
    #region Exports and Imports

    [Import(typeof(IMessenger))]
    public IMessenger BroadcastMessenger { private get; set; }

    /// <summary>
    /// Registered once the imports are set, since the messenger is still null when the constructor
    /// runs. The sidebar is composed here too, so it hears the first project change before its
    /// view exists.
    /// </summary>
    protected override void HandleImportsSatisfied()
    {
      BroadcastMessenger.Register<ProjectChangedMessage>(OnProjectChanged);
      Composition.Compose(Sidebar);
    }

    private void OnProjectChanged(ProjectChangedMessage msg)
    {
      // Drops every editor tab left over from the previous project.
      Tabs.Tabs.Clear();
      ShowChaptersAndSections = true;
    }

    #endregion

    #region Properties

    public const string SidebarProperty = "Sidebar";
    public SectionsViewModel Sidebar
    {
      get { return GetValue<SectionsViewModel>(SidebarProperty); }
      set { SetValue(SidebarProperty, value); }
    }

    public SectionsWorkspaceViewModel()
    {
      TabbedContainerViewModel<SectionEditorViewModel> tabs = new TabbedContainerViewModel<SectionEditorViewModel>();

      this.Tabs = tabs;
      // The sidebar gets the container's Tabs, the same collection that OnProjectChanged clears.
      this.Sidebar = new SectionsViewModel
                       {
                         SectionEditors = tabs.Tabs
                       };

      ShowChaptersAndSections = true;
    }



    public const string TabsProperty = "Tabs";
    public TabbedContainerViewModel<SectionEditorViewModel> Tabs
    {
      get { return GetValue<TabbedContainerViewModel<SectionEditorViewModel>>(TabsProperty); }
      set { SetValue(TabsProperty, value); }
    }

    #endregion

    #region Methods

    public void EditSection(PublisherSection publisherSection)
    {
      // The workspace opens nothing itself; the sidebar handles the request.
      Sidebar.EditSection(publisherSection);
    }

    public const string ShowChaptersAndSectionsProperty = "ShowChaptersAndSections";
    public bool ShowChaptersAndSections
    {
      get { return GetValue<bool>(ShowChaptersAndSectionsProperty); }
      set { SetValue(ShowChaptersAndSectionsProperty, value); }
    }

    #endregion
  }
}

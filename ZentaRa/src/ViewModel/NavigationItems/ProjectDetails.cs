/*
 * MEF-exported navigation item whose constructor gives it a new project details workspace, a title
 * and an icon path.
 */
using System.ComponentModel.Composition;
using System.Windows;
using ZentaRa.ViewModel.Workspaces;

namespace ZentaRa.ViewModel.NavigationItems
{
  [Export(typeof(INavigationItem))]
  public class ProjectDetails : NavigationItemViewModeBase
  {
    public ProjectDetails() : 
      base(5, "Project Details", @"/View/Images/32/Settings.png")
    {
      Workspace = new ProjectDetailsViewModel();
    }
  }
}

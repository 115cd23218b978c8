/*
 * MEF-exported navigation item whose constructor gives it a new styles workspace, a title and an
 * icon.
 */
using System.ComponentModel.Composition;
using ZentaRa.ViewModel.Workspaces;

namespace ZentaRa.ViewModel.NavigationItems
{
  [Export(typeof(INavigationItem))]
  public class Styles : NavigationItemViewModeBase
  {
    public Styles() : base(4, "Styles", @"/View/Images/32/Styles.png")
    {
      Workspace = new StylesViewModel();
    }
  }
}

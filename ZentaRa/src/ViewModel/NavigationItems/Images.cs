/*
 * Exports an Images navigation item whose workspace, an image gallery view model, is created with
 * it.
 */
using System.ComponentModel.Composition;

namespace ZentaRa.ViewModel.NavigationItems
{
    [Export(typeof(INavigationItem))]
    public class Images : NavigationItemViewModeBase
    {
        public Images()
            : base(2, "Images", "/View/Images/32/Images.png")
        {
            Workspace = new Workspaces.ImageGallaryViewModel();
        }
    }
}

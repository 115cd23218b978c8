/*
 * Navigation entry exported to MEF whose workspace is a new embedded files browser; the base
 * receives the number 3, a title and an icon path.
 */
using System.Windows;
using ZentaRa.ViewModel.Workspaces;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.Messages;
using System.ComponentModel.Composition;

namespace ZentaRa.ViewModel.NavigationItems
{
    [Export(typeof(INavigationItem))]
    public class Files : NavigationItemViewModeBase
    {
        public Files()
            : base(3, "Files", "/View/Images/32/Files.png")
        {
            Workspace = new EmbeddedFilesBrowserViewModel();
        }
    }
}

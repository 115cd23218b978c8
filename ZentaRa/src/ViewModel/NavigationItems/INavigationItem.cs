/*
 * Navigation entry with a title, an icon path, selection state, its workspace view model and a
 * display order.
 */
using CalsaLix.Common.MVVM;

namespace ZentaRa.ViewModel.NavigationItems
{
    public interface INavigationItem
    {
        string Title { get; }
        string IconPath { get; }
        bool IsSelected { get; set; }
        ViewModelBase Workspace { get; }
        int DisplayOrder { get; }
    }
}

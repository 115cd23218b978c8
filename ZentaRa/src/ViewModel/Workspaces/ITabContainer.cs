/*
 * Contract for a container that can remove a workspace tab item.
 */
namespace ZentaRa.ViewModel.Workspaces
{
    public interface ITabContainer
    {
        void RemoveItem(WorkspaceTabViewModelBase tabItem);
    }
}

/*
 * Holds a list of workspace tabs and keeps each tab's TabContainer pointing at this container
 * while the tab is in the list, clearing it when the tab leaves. Tabs can remove themselves
 * through ITabContainer.RemoveItem.
 */
namespace ZentaRa.ViewModel.Workspaces
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using CalsaLix.Common;

    public class TabbedContainerViewModel<TTab> : WorkspaceViewModelBase, ITabContainer
        where TTab : WorkspaceTabViewModelBase
    {
        public TabbedContainerViewModel()
        {
            this.Tabs = new ObservableCollection<TTab>();
            this.Tabs.CollectionChanged += OnTabsChanged;
        }

        public ObservableCollection<TTab> Tabs { get; private set; }

        private void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    // A Replace reports the replaced tabs in OldItems, so they are detached before
                    // the new ones are attached; an Add has no old items.
                    if (args.OldItems != null) args.OldItems.Cast<TTab>().Run(tab => tab.TabContainer = null);
                    args.NewItems.Cast<TTab>().Run(tab => tab.TabContainer = this);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    args.OldItems.Cast<TTab>().Run(tab => tab.TabContainer = null);
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // On Reset the old items are not reported, so the tabs held before the change
                    // get cleared.
                    _tabs.Run(tab => tab.TabContainer = null);
                    break;
            }
            // The snapshot is refreshed after every change, including Move, so the Reset branch
            // can reach the tabs that were held before it.
            _tabs = this.Tabs.ToArray();
        }

        private TTab[] _tabs = new TTab[0];

        /// <summary>
        /// Called from a tab through the interface. The removal raises CollectionChanged, which
        /// clears the tab's TabContainer.
        /// </summary>
        void ITabContainer.RemoveItem(WorkspaceTabViewModelBase tabItem)
        {
            this.Tabs.Remove(tabItem as TTab);
        }
    }

    /// <summary>
    /// Used only for sample data.
    /// </summary>
    [System.Obsolete("For Sample Data Only")]
    public class TabbedContainerViewModel : TabbedContainerViewModel<WorkspaceTabViewModelBase>
    {
    }
}

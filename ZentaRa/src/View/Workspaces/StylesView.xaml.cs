/*
 * Lets the Down key move focus from the search bar into the first item of the filtered style list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZentaRa.ViewModel;
using CalsaLix.Common;
using CalsaLix.Common.ExtensionMethods;

namespace ZentaRa.View.Workspaces
{
    /// <summary>
    /// Interaction logic for StylesView.xaml
    /// </summary>
    public partial class StylesView : UserControl
    {
        public StylesView()
        {
            InitializeComponent();
        }

        private void searchBar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Down 
                && filteredStyleListView.Items.Count > 0)
            {
                // ContainerFromItem returns null when no container has been generated for the item
                // yet; the key is marked handled either way.
                var item = (ListViewItem)filteredStyleListView.ItemContainerGenerator.ContainerFromItem(filteredStyleListView.Items[0]);
                if (item != null) item.Focus();
                e.Handled = true;
            }
        }
    }
}

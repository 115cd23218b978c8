/*
 * Code-behind for a sections workspace view that only loads its XAML content.
 */
using System.Windows.Controls;

namespace ZentaRa.View.Workspaces
{
    /// <summary>
    /// Interaction logic for SectionsWorkspaceView.xaml
    /// </summary>
    public partial class SectionsWorkspaceView : UserControl
    {
        public SectionsWorkspaceView()
        {
            this.InitializeComponent();
        }
    }
}

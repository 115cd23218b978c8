/*
 * Code-behind for the section view; it only builds the content defined in XAML.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace ZentaRa.View.Workspaces.StyleEditors
{
    /// <summary>
    /// Interaction logic for SectionView.xaml
    /// </summary>
    public partial class SectionView : UserControl
    {
        public SectionView()
        {
            InitializeComponent();
        }
    }
}

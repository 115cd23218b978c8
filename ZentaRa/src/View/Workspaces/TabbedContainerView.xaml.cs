using System.Windows.Controls;

namespace ZentaRa.View.Workspaces
{
  /// <summary>
  /// Interaction logic for TabbedContainerView.xaml
  /// </summary>
  public partial class TabbedContainerView : UserControl
  {
    /// <summary>
    /// All behaviour for this view comes from its XAML and its bound view model.
    /// </summary>
    public TabbedContainerView()
    {
      InitializeComponent();
    }
  }
}

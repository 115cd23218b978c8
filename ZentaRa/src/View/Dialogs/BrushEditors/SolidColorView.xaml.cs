using System.Windows;
using System.Windows.Controls;

namespace ZentaRa.View.Dialogs.BrushEditors
{
	/// <summary>
	/// Interaction logic for SolidColorView.xaml
	/// </summary>
	public partial class SolidColorView : UserControl
	{
		public SolidColorView()
		{
			// The view has no code-behind logic; its XAML is an empty Grid.
			this.InitializeComponent();
		}
	}
}

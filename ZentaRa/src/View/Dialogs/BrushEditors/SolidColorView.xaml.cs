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
			this.InitializeComponent();
		}
	}
}

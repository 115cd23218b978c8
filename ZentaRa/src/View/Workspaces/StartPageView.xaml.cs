using System.Windows.Controls;
using System.Windows.Markup;

namespace ZentaRa.View.Workspaces
{
	/// <summary>
	/// Interaction logic for StartPageView.xaml
	/// </summary>
	public partial class StartPageView : UserControl
	{
		/// <summary>
		/// Only loads the XAML-defined layout with its recent projects list.
		/// </summary>
		public StartPageView()
		{
			this.InitializeComponent();
		}
	}
}

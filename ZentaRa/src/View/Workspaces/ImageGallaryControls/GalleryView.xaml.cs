using System.Windows;
using System.Windows.Controls;
using ZentaRa.Messages;

namespace ZentaRa.View.Workspaces.ImageGallaryControls
{
	/// <summary>
	/// Interaction logic for GalleryView.xaml
	/// </summary>
	public partial class GalleryView : UserControl
	{
		/// <summary>
		/// The XAML holds only an unbound ListBox named listBox; any items or bindings have to be
		/// supplied from elsewhere.
		/// </summary>
		public GalleryView()
		{
			this.InitializeComponent();
		}
    }
}

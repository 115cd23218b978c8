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
		public GalleryView()
		{
			this.InitializeComponent();
		}
    }
}

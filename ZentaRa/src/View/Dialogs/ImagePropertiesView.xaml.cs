/*
 * Dialog window whose OK handler sets DialogResult to true before closing, so the caller sees the
 * dialog as accepted.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZentaRa.View.Dialogs
{
  /// <summary>
  /// Interaction logic for ImagePropertiesView.xaml
  /// </summary>
  public partial class ImagePropertiesView : Window
  {
    public ImagePropertiesView()
    {
      InitializeComponent();
    }

    void OK_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
      this.Close();
    }
  }
}

/*
 * XAML markup extension that loads a square PNG icon from the application's pack resources at 16,
 * 32 or 48 pixels.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZentaRa.View
{
  public class ImageExtension :MarkupExtension
  {
    public ImageExtension()
    {
      Size = 16;
    }

    public string Image { get; set; }

    public int Size { get; set; }

    public override object ProvideValue(
      System.IServiceProvider serviceProvider)
    {
      if (Size != 16 && Size != 32 && Size != 48)
      {
        throw new NotSupportedException(String.Format("Image Size {0} Not Supported",Size));
      }

      // Size picks the folder and Image picks the file name, so Size 32 with Image "Save" resolves
      // to View/Images/32/Save.png in the named assembly.
      var uri = new Uri(String.Format("pack://application:,,,/SnipePublisher;Component/View/Images/{0}/{1}.png", Size, Image), UriKind.Absolute);
      var image = new BitmapImage();
      image.BeginInit();
      // Decoding at the target size keeps the bitmap small.
      image.DecodePixelHeight = Size;
      image.DecodePixelWidth = Size;
      image.UriSource = uri;
      image.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.HighQuality);
      image.EndInit();
      return image;
    }
  }
}

using System;
using System.Windows.Markup;
using System.Windows.Media;
using CalsaLix.Common.MVVM.Services;

namespace CalsaLix.Common.MVVM.DocumentExtensions
{
    /// <summary>
    /// Stands for an image of the package in document XAML; reading it gives the image with
    /// ImageId from the IImageManager in Composition.Container.
    /// </summary>
    [MarkupExtensionReturnType(typeof(ImageSource))]
    public class ImageExtension : MarkupExtension
    {
        public ImageExtension()
        {
        }

        public int ImageId { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var image = Composition.Container.GetExportedValue<IImageManager>().GetImage(ImageId);
            return image != null ? image.Image : null;
        }
    }
}

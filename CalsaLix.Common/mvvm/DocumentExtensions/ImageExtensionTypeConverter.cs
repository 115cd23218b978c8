using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace CalsaLix.Common.MVVM.DocumentExtensions
{
    /// <summary>
    /// Registered for ImageSource while documents are written, so XamlWriter writes an image as an
    /// ImageExtension holding its SniperImage.ImageId instead of the bitmap.
    /// </summary>
    public class ImageExtensionTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(MarkupExtension) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var image = value as DependencyObject;
            if (destinationType == typeof(MarkupExtension) && image != null)
            {
                return new ImageExtension { ImageId = SniperImage.GetImageId(image) };
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

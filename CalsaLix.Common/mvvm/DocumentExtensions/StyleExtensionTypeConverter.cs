using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Markup;
using CalsaLix.Common.Model;

namespace CalsaLix.Common.MVVM.DocumentExtensions
{
    /// <summary>
    /// Registered for SniperStyle while documents are written, so XamlWriter writes a style as a
    /// StyleExtension: a default style by its TargetType, any other by its Id.
    /// </summary>
    public class StyleExtensionTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(MarkupExtension) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var style = value as SniperStyle;
            if (destinationType == typeof(MarkupExtension) && style != null)
            {
                if (style.IsDefault)
                {
                    return new StyleExtension { TargetType = style.TargetType };
                }
                return new StyleExtension { StyleId = style.Id };
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

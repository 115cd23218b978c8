using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using CalsaLix.Common.MVVM.Services;

namespace CalsaLix.Common.MVVM.DocumentExtensions
{
    /// <summary>
    /// Stands for a style of the package in document XAML; reading it gives the style from the
    /// IStyleService in Composition.Container: the default style of TargetType when that is set,
    /// else the style with StyleId.
    /// </summary>
    [MarkupExtensionReturnType(typeof(Style))]
    public class StyleExtension : MarkupExtension
    {
        public StyleExtension()
        {
        }

        [DefaultValue(0)]
        public int StyleId { get; set; }

        [DefaultValue(null)]
        public Type TargetType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var styleService = Composition.Container.GetExportedValue<IStyleService>();
            if (TargetType != null)
            {
                return styleService.GetStyle(TargetType);
            }
            return styleService.GetStyle(StyleId);
        }
    }
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// Turns a view model into its view through MappingService.CreateView, so a ContentControl can
    /// show a view model:
    /// <code>
    /// &lt;services:ViewModelToViewConverter x:Key="ViewModelToView" /&gt;
    /// &lt;ContentControl Content="{Binding Workspace, Converter={StaticResource ViewModelToView}}" /&gt;
    /// </code>
    /// Null stays null.
    /// </summary>
    [ValueConversion(typeof(object), typeof(FrameworkElement))]
    public class ViewModelToViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value == null) ? null : MappingService.CreateView(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

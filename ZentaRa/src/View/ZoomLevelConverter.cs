/*
 * Converts a zoom percentage to a scale factor and back, so 150 becomes 1.5 and 1.5 becomes 150.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZentaRa.View
{
    [ValueConversion(typeof(double),typeof(double))]
    public class ZoomLevelConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double; any other type throws an InvalidCastException when
            // it is cast.
            double val = (double)value;
            return val / 100;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double val = (double)value;
            return val * 100;
        }
    }
}

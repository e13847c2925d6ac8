/*
 * Scales a bound number by five for display, so 12.5 becomes 62.5; the value must be a boxed
 * double, and ConvertBack returns its input unscaled.
 */
using System;
using System.Windows.Data;

namespace WELNEVEL.JalnoRio.Converters;

[ValueConversion(typeof(object), typeof(object))]
public class Multiply5Converter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        double v = (double)value;
        return double.IsNaN(v) ? v : v * 5;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return value;
    }
}

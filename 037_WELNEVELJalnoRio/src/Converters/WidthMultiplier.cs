/*
 * Multiplies a boxed double by five on the way to the view and divides by five on the way back, so
 * 40 becomes 200 and 200 returns to 40.
 */
using System;
using System.Windows.Data;

namespace WELNEVEL.JalnoRio.Converters;

[ValueConversion(typeof(int), typeof(int))]
public class WidthMultiplier : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return (double)value*5;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return (double)value/5;
    }
}

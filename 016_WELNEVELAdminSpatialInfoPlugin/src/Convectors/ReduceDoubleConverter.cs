/*
 * Lowers a bound double by an integer passed as the converter parameter, for example to size an
 * element a little smaller than its container.
 */
using System;
using System.Windows.Data;

namespace WELNEVEL.AdminSpatialInfoPlugin.Convectors;
public class ReduceDoubleConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value != null && parameter != null)
        {
            // With value 120.0 and parameter "20" this gives 100.0. The unboxing cast throws if
            // value is not a boxed double.
            return (double)value - int.Parse(parameter.ToString());
        }
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return null;
    }
}

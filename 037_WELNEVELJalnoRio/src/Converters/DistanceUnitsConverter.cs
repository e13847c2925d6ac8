/*
 * Turns a unit name into a short display suffix: the exact strings "Meters" and "Kilometers"
 * become " m" and " km", and any other value passes through unchanged in both directions.
 */
using System;
using System.Windows.Data;

namespace WELNEVEL.JalnoRio.Converters;

[ValueConversion(typeof(object), typeof(object))]
public class DistanceUnitsConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value.ToString().Equals("Meters"))
        {
            return " m";
        }
        else if (value.ToString().Equals("Kilometers"))
        {
            return " km";
        }

        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return value;
    }
}

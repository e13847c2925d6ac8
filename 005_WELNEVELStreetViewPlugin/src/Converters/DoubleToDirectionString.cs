/*
 * Turns a heading value into a Czech compass label for display. Only the four exact cardinal
 * angles get a label; every other value, null or unparseable input gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.StreetViewPlugin.Converters;

public class DoubleToDirectionString : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var v = -1;

        if (value != null)
        {
            // The value's text is parsed as an integer, so fractional text such as 90.5 fails here
            // and ends at the empty string.
            var valid = int.TryParse(value.ToString(), out v);

            if (valid)
            {
                switch (v)
                {
                    case 0:
                    // 0 and 360 share the north label, since both describe the same direction.
                    case 360:
                        return "Sever";
                    case 90:
                        return "Východ";
                    case 180:
                        return "Jih";
                    case 270:
                        return "Západ";
                }
            }
        }

        return "";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // One-way only; converting back always throws.
        throw new NotSupportedException();
    }
}

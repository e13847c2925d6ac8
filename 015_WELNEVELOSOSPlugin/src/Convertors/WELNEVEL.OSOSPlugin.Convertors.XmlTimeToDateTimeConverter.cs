/*
 * One-way converter that parses a string into a UTC DateTime, passing input it cannot parse
 * through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.OSOSPlugin.Convertors
{
    public class XmlTimeToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string becomes null through as, TryParse then fails, and the original value is
            // returned.
            if (!DateTime.TryParse(value as string, out DateTime date))
                return value;

            // A parsed time of Unspecified kind is treated as local before shifting to UTC.
            return date.ToUniversalTime();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

/*
 * Maps a bound value to Visible when its ToString text has any non-whitespace character, and to
 * Collapsed otherwise; it works for one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WPFAppCommonClasses.Converters
{
    public class NullOrWhiteSpaceToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values are judged by their text, so an integer 0 gives Visible.
            return value != null && !string.IsNullOrWhiteSpace(value.ToString()) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Maps a bound value to WPF Visibility: Visible when it is a non-empty sequence of reference-type
 * items, otherwise Collapsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace WELNEVEL.SpatialInfoPlugin.Convertors
{
    public class AnyToVisibilityConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Covariance lets a List<string> match here, but a List<int> or a plain string does
            // not, so those give Collapsed.
            if (value is IEnumerable<object> source)
            {
                return source.Any() ? Visibility.Visible : Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}

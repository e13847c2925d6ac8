/*
 * Makes an element visible when at least one bound value is true, and collapses it otherwise.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace WELNEVEL.StreetViewPlugin.Converters;

public class BoolOrToVisibilityConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Null and UnsetValue entries are skipped and non-bool entries count as false, so an empty
        // array gives Collapsed.
        var anyTrue = values.Where(v => v != null && v != DependencyProperty.UnsetValue)
            .Select(v => v is bool b && b).Any(b => b);

        return anyTrue ? Visibility.Visible : Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

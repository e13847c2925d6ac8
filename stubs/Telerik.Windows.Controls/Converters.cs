// Stand-in for Telerik UI for WPF: the visibility converters; true shows, false collapses (inverted: the other way round).
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Telerik.Windows.Controls;

public class BooleanToVisibilityConverter : IValueConverter
{
    protected virtual bool Shows(bool value) => value;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        Shows(value is true) ? Visibility.Visible : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        Shows(value is Visibility.Visible);
}

public class InvertedBooleanToVisibilityConverter : BooleanToVisibilityConverter
{
    protected override bool Shows(bool value) => !value;
}

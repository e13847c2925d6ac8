using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace WELNEVEL.OrGISPlugin.Converters;

/// <summary>
/// Visible when any of the bound flags is true (the separator of the map context menu shows while
/// any item it separates can show).
/// </summary>
public class VisibleMultiBindingConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        return values.Any(v => v is true) ? Visibility.Visible : Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>
/// The objects group: the first flag (CanEdit) switches the whole group off; otherwise it is visible
/// when any of the other flags is true.
/// </summary>
public class ObjectsGroupVisibilityConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        return values.Length > 0 && values[0] is true && values.Skip(1).Any(v => v is true) ? Visibility.Visible : Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>
/// Header of the dynamic-layers expander from IsZZS.
/// </summary>
public class DynamicLayersVisibilityExpanderonverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is true ? "Provozní vrstvy ZZS" : "Provozní vrstvy";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
}

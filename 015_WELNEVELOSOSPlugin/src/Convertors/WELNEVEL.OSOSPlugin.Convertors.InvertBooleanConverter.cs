/*
 * WPF binding converter that negates a boolean both ways, so one flag can drive an opposite
 * property and write back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.OSOSPlugin.Convertors;

[ValueConversion(typeof(bool)
    , typeof(bool))]
public class InvertBooleanConverter : IValueConverter
{
    public object Convert(
        object value
        , Type targetType
        , object parameter
        , CultureInfo culture)
    {
        // Unboxing throws if value is null or not a bool; true becomes false.
        return !(bool)value;
    }

    public object ConvertBack(
        object value
        , Type targetType
        , object parameter
        , CultureInfo culture)
    {
        return !(bool)value;
    }
}

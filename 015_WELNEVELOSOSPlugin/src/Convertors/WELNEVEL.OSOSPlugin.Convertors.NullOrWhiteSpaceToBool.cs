/*
 * One-way binding converter that reports whether a value's text is non-blank; ConvertBack only
 * returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.OSOSPlugin.Convertors;

public class NullOrWhiteSpaceToBool : IValueConverter
{
    public object Convert(
        object value
        , Type targetType
        , object parameter
        , CultureInfo culture)
    {
        // Uses ToString, so a non-string such as 0 gives true, while null, "" or "  " give false.
        return value != null && !string.IsNullOrWhiteSpace(value.ToString());
    }

    public object ConvertBack(
        object value
        , Type targetType
        , object parameter
        , CultureInfo culture)
    {
        return null;
    }
}

/*
 * Two WPF value converters for boolean bindings: one maps a flag to Visible or Collapsed and back,
 * and the other negates a flag in both directions.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WELNEVEL.NoteMapPlugin.Convectors
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-bool value counts as false, so it gives Collapsed.
            return value is true ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden and Collapsed both map back to false.
            return value is Visibility.Visible;
        }
    }

    [ValueConversion(typeof(bool), typeof(bool))]
    class InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives false, so null also turns into true.
            return value is not true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is not true;
        }
    }
}

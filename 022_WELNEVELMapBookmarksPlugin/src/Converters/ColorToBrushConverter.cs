/*
 * One-way WPF converter that wraps a Color in a new SolidColorBrush for bindings; converting back
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace WELNEVEL.MapBookmarksPlugin.Converters
{
    [ValueConversion(typeof(Color), typeof(Brush))]
    internal class ColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing to the Color struct throws if value is null or is not a Color.
            return new SolidColorBrush((Color)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Converts a System.Drawing color in the model to a WPF media color for the view, and converts it
 * back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.NoteMapPlugin.Convectors
{
    [ValueConversion(typeof(System.Windows.Media.Color), typeof(System.Drawing.Color))]
    class ColorToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = (System.Drawing.Color)value;
            // Alpha is carried across, so a half-transparent model color (A = 128) stays
            // half-transparent on screen.
            var res = System.Windows.Media.Color.FromArgb(val.A, val.R, val.G, val.B);
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = (System.Windows.Media.Color)value;
            // Alpha is fixed at 255, so any transparency picked in the view is lost on the way
            // back: A = 128 returns as opaque.
            var res = System.Drawing.Color.FromArgb(255, val.R, val.G, val.B);
            return res;
        }
    }
}

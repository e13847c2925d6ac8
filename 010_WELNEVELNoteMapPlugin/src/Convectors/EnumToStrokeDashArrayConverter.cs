/*
 * One-way converter that turns a LineType into a WPF stroke dash pattern string; going back throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using WELNEVEL.NoteMapPlugin.Model;

namespace WELNEVEL.NoteMapPlugin.Convectors
{
    [ValueConversion(typeof(Enum), typeof(Array))]
    public class EnumToStrokeDashArrayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a LineType becomes null here, and GetValueOrDefault then gives
            // Solid (0), so a solid line is drawn.
            var selectedValue = value as LineType?;

            switch (selectedValue.GetValueOrDefault())
            {
                // An empty pattern draws a continuous stroke.
                case LineType.Solid:
                    return "";
                case LineType.Dash:
                    // WPF scales dash numbers by stroke thickness: "5 1" is a dash five
                    // thicknesses long followed by a gap of one.
                    return "5 1";
                case LineType.DashDot:
                    return "2 1 1 1";
                case LineType.DashDotDot:
                    return "2 1 1 1 1 1";
                case LineType.Dot:
                    return "1 1";
            }
            // Reached only for a numeric value outside the defined LineType members.
            return "1";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

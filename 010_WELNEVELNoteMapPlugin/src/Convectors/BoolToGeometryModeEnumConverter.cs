/*
 * Converts between a toggle's checked state and a GeometryMode taken from the converter parameter,
 * so each toggle can stand for one drawing mode.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.NoteMapPlugin.Convectors
{
    [ValueConversion(typeof(bool), typeof(GeometryMode))]
    class BoolToGeometryModeEnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Ignores the bound value and always returns the parameter cast to GeometryMode.
            return (GeometryMode)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Checking returns this toggle's mode; unchecking returns None, which clears the
            // active mode.
            return (bool)value ? (GeometryMode)parameter : GeometryMode.None;
        }
    }
}

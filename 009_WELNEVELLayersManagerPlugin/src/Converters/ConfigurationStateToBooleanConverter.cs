/*
 * Converts between a ConfigurationType value and the boolean state of one choice, such as a radio
 * button. Convert reports whether the value's name equals the string parameter. ConvertBack turns
 * a checked state back into the enum member named by the parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model;

namespace WELNEVEL.LayersManagerPlugin.Converters
{
    public class ConfigurationStateToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ConfigurationType)
            {
                var configuration = (ConfigurationType)value;
                var configurationType = parameter as string;

                return configuration.ToString() == configurationType;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && ((bool)value) == true)
            {
                var configurationType = parameter as string;
                if (configurationType != null)
                {
                    // The parameter must spell a member name exactly, since Enum.Parse here is
                    // case-sensitive.
                    return Enum.Parse(typeof(ConfigurationType), configurationType);
                }
            }

            // An unchecked or non-boolean input leaves the source untouched, so only the newly
            // checked choice writes back.
            return Binding.DoNothing;
        }
    }
}

/*
 * Maps a numeric binding value to one of two numbers by comparing it with a threshold from the
 * converter parameter, for one-way WPF bindings; ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace GisPublicContracts.Convertors;

public class LimitConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        double result = System.Convert.ToDouble(value);
        // Without a string parameter, the value is only converted to the target type and no
        // threshold is applied.
        if (parameter != null && parameter is string)
        {
            string[] pars = (parameter as string).Split(',');
            if (pars.Count() > 0)
            {
                // The parameter is "threshold,low,high" in invariant culture. With "0.5,0,1", a
                // value of 0.3 gives 0 and 0.7 gives 1; a missing low or high falls back to 0 or
                // 1.
                if (result <= double.Parse(pars[0], CultureInfo.InvariantCulture))
                {
                    if (pars.Count() > 1)
                        result = double.Parse(pars[1], CultureInfo.InvariantCulture);
                    else
                        result = 0;
                }
                else
                {
                    if (pars.Count() > 2)
                        result = double.Parse(pars[2], CultureInfo.InvariantCulture);
                    else
                        result = 1;
                }
            }
        }
        return System.Convert.ChangeType(result, targetType);

    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

/*
 * Picks a factor from the value by threshold, as LimitConverter does, then returns minus half of
 * that factor times a size taken from the parameter; with no parameter it returns the integer 0.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace GisPublicContracts.Convertors;

public class ScaleToTranslateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        double result = System.Convert.ToDouble(value);
        string? pars = parameter as string;
        if (pars == null)
            return 0;

        var par = pars.Split(',');
        if (!par.Any())
            return result * double.Parse(par[3]) / 2 * -1;
        // The parameter is "threshold,low,high,size". With "0.5,0,1,40", a value of 0.8 selects 1
        // and gives 1*40/2*-1 = -20. Once the parameter is not null, par[3] is read on every path,
        // so four entries are needed.
        if (result <= double.Parse(par[0], CultureInfo.InvariantCulture))
        {
            result = par.Count() > 1 ? double.Parse(par[1], CultureInfo.InvariantCulture) : 0;
        }
        else
        {
            result = par.Count() > 2 ? double.Parse(par[2], CultureInfo.InvariantCulture) : 1;
        }
        return result * double.Parse(par[3]) / 2 * -1;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

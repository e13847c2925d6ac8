/*
 * WPF binding converter that shows a count of minutes as hours-and-minutes text; conversion back
 * is not supported.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.ENOutagesPlugin.Converters;

public class CelkDobaConverter : IValueConverter
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A missing value is shown as a dash instead of an error.
        if (value is null) return "-";
        try
        {
            var num = System.Convert.ToInt32(value);
            // Integer division gives whole hours and the remainder gives minutes, so 135 becomes
            // "2 hod. 15 min.".
            var kolik = num / 60;
            var minut = num - kolik * 60;
            return $"{kolik} hod. {minut} min.";
        }
        catch (Exception e)
        {
            // Values that cannot become an integer are logged and shown as "chyba".
            Logger.Error(e);
            return "chyba";
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Returning null leaves nothing usable to write back to the source.
        return null;
    }
}

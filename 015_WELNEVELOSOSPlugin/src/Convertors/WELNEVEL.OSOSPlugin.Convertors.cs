/*
 * One-way converter that turns a BitmapImage into the Uri it was loaded from, for bindings that
 * need the address rather than the image itself.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace WELNEVEL.OSOSPlugin.Convertors
{
    public class ImageToSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other type, including null, yields null instead of throwing.
            if (value is BitmapImage)
            {
                return ((BitmapImage)value).UriSource;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

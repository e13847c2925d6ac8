/*
 * WPF binding converter that shows an element only for Map services: a ServiceEnum value of Map
 * yields Visible, and any other value, including null or a non-ServiceEnum object, yields
 * Collapsed. Binding back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WELNEVEL.CatalogModel.Model;

namespace WELNEVEL.AdminCatalogPlugin
{
    public class VectorSupportConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ServiceEnum)
            {
                ServiceEnum serviceEnum = (ServiceEnum) value;
                if (serviceEnum.Equals(ServiceEnum.Map))
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

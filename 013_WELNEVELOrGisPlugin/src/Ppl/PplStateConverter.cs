/*
 * Used as a binding converter: returns true when the bound PplStavEnum equals the enum given as
 * converter parameter. Converting back yields that parameter for true and PplStavEnum.Vse for
 * false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WELNEVEL.OrGISPlugin.Model.Ppl;

namespace WELNEVEL.OrGISPlugin.Ppl
{
    public class PplStateConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parValue = (PplStavEnum)parameter;
            if ((PplStavEnum)value == parValue)
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? (PplStavEnum)parameter : PplStavEnum.Vse;
            
        }

    }
}

/*
 * Sets a panel's visibility from two bound values, a FindAddress and an ObservableCollection of
 * InfoLayer. It shows the panel only when the address was not given as coordinates and at least
 * one layer exists; otherwise it collapses.
 */
using System;
using System.Windows.Data;
using System.Linq;
using WELNEVEL.SpatialInfoPlugin.Models;
using System.Windows;
using System.Linq.Expressions;
using System.Globalization;

namespace WELNEVEL.AdminSpatialInfoPlugin.Convectors
{
    public class InfoTreeViewVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var findAddress = values[0] as FindAddress;
            var infoLayers = values[1] as System.Collections.ObjectModel.ObservableCollection<InfoLayer>;

            // A missing value, or one of another type, fails the as cast, becomes null, and
            // collapses the panel.
            return findAddress != null && infoLayers != null && findAddress.IsCoords == false && infoLayers.Any()
                ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

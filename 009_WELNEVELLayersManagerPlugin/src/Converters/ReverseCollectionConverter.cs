/*
 * Presents map layers to a binding in reverse order. A LayerCollection is reversed, passed through
 * Filtered and copied to a new list. Sublayer lists and any other value pass through unchanged.
 * ConvertBack always returns null.
 */
using Esri.ArcGISRuntime.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using WELNEVEL.GisCore;

namespace WELNEVEL.LayersManagerPlugin.Converters
{
    public class ReverseCollectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is LayerCollection layers)
            {
                // ToList takes a snapshot, so later collection changes show only when the binding
                // converts again.
                return layers.AsEnumerable().Reverse().Filtered().ToList();
            }

            if (value is IList<ArcGISSublayer> sublayers)
            {
                return sublayers;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

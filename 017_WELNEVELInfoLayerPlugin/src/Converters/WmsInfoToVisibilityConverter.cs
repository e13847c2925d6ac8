/*
 * Shows a WMS layer's element only when the plugin's static proxy properties list a WMS info whose
 * Url exactly equals the layer's Source as text. The result is Collapsed when the proxy, its
 * properties or the list is null, or when the value is not a WmsLayer.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Esri.ArcGISRuntime.Mapping;

namespace WELNEVEL.InfoLayerPlugin.Converters;

public class WmsInfoToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        switch (value)
        {
            case WmsLayer layer:
                var wmsInfo = InfoLayerPlugin.Proxy?.Properties?.WmsInfos?.FirstOrDefault(x => x.Url == layer.Source.ToString());

                return wmsInfo != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            default:
                return System.Windows.Visibility.Collapsed;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return null;
    }
}

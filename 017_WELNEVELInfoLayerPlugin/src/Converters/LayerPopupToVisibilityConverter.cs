/*
 * Maps an ArcGIS Runtime layer to a WPF Visibility. A feature layer or map image sublayer is
 * Visible when it has a popup definition. A map image layer is Visible when at least one direct
 * sublayer has one. Any other value, including null, gives Collapsed. The conversion is one-way,
 * so ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Esri.ArcGISRuntime.Mapping;

namespace WELNEVEL.InfoLayerPlugin.Converters;

public class LayerPopupToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        switch (value)
        {
            case FeatureLayer layer:
                return layer.PopupDefinition == null ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            case ArcGISMapImageSublayer sublayer:
                return sublayer.PopupDefinition == null ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            case ArcGISMapImageLayer imageLayer:
                // Only the direct Sublayers collection is checked. An empty collection makes Any
                // false, which gives Collapsed.
                return imageLayer.Sublayers.Any(x => x.PopupDefinition != null) == false ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            default:
                return System.Windows.Visibility.Collapsed;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return null;
    }
}

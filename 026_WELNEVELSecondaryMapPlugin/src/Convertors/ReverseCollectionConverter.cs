/*
 * Reverses layer, sublayer and graphics overlay collections for WPF bindings, so the last item
 * appears first in a list. Layer collections are also passed through Filtered before being copied
 * to a list.
 */
using System.Globalization;
using System.Windows.Data;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using WELNEVEL.GisCore;

namespace WELNEVEL.SecondaryMapPlugin.Convertors;

public class ReverseCollectionConverter : IValueConverter
{
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is LayerCollection layerCollection)
        {
            return layerCollection.Reverse().Filtered().ToList();
        }

        if (value is IList<ArcGISSublayer> sublayerCollection)
        {
            return sublayerCollection.Reverse().ToList();
        }

        if (value is GraphicsOverlayCollection graphicsOverlayCollection)
        {
            // Unlike the two cases above, this returns the lazy reversed sequence, not a copied
            // list.
            return graphicsOverlayCollection.Reverse();
        }

        // Any other value, null included, passes through unchanged.
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return null;
    }

    #endregion
}

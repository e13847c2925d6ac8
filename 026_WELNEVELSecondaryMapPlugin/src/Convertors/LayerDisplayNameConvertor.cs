using System.Globalization;
using System.Windows.Data;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.SecondaryMapPlugin.Convertors;

/// <summary>
/// The name a layer tree shows: a layer's or sublayer's name, a dynamic overlay's registered display name, or its id.
/// </summary>
public class LayerDisplayNameConvertor : IValueConverter
{
    public static LayerDisplayNameConvertor Instance { get; } = new();

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value switch
        {
            Layer layer => layer.Name,
            ArcGISSublayer sublayer => sublayer.Name,
            GraphicsOverlay overlay => SecondaryMapViewModel.GraphicsOverlayDisplayNames.GetValueOrDefault(overlay.Id ?? string.Empty, overlay.Id),
            _ => value?.ToString()
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Binding.DoNothing;
    }
}

// Stand-in for the Esri ArcGIS Maps SDK: what identify finds, popups and selections of layers, WMS sublayers; no server is asked, so nothing loads.
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping.Popups;
using Esri.ArcGISRuntime.Ogc;

namespace Esri.ArcGISRuntime.Mapping;

public interface ILayerContent
{
    string Name { get; }
    bool IsVisible { get; set; }
}

public class IdentifyLayerResult(ILayerContent layerContent)
{
    public ILayerContent LayerContent { get; } = layerContent;
    public IReadOnlyList<GeoElement> GeoElements { get; init; } = [];
    public IReadOnlyList<Popup> Popups { get; init; } = [];
    public IReadOnlyList<IdentifyLayerResult> SublayerResults { get; init; } = [];
}

public partial class Layer : ILayerContent
{
}

public partial class Map
{
    public LayerCollection OperationalLayers { get; } = new();
}

public partial class GroupLayer
{
    public LayerCollection Layers { get; set; } = new();
}

public partial class FeatureLayer
{
    private readonly List<Feature> _selected = [];

    public PopupDefinition PopupDefinition { get; set; }

    public void SelectFeature(Feature feature) => _selected.Add(feature);

    public void ClearSelection() => _selected.Clear();
}

public partial class ArcGISSublayer
{
    public string Name { get; set; }
    public PopupDefinition PopupDefinition { get; set; }
}

public partial class ArcGISMapImageSublayer
{
    // The service is not asked, so the sublayer has no table.
    public ServiceFeatureTable Table { get; }

    public Task LoadAsync() => Task.CompletedTask;
}

public enum WmsVersion { V100, V110, V111, V130 }

public partial class WmsLayer
{
    public WmsVersion Version { get; }
    public IReadOnlyList<WmsSublayer> Sublayers { get; } = [];
}

public class WmsSublayer(WmsLayerInfo sublayerInfo)
{
    public WmsLayerInfo SublayerInfo { get; } = sublayerInfo;
}


public class ArcGISFeature : Feature
{
}

// Stand-in for the Esri ArcGIS Maps SDK: a map's basemap, scale limits, loading and its JSON form; the map keeps what it is given and loads nothing.
using Esri.ArcGISRuntime.ArcGISServices;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Newtonsoft.Json.Linq;

namespace Esri.ArcGISRuntime.Mapping;

public partial class Basemap
{
    public LayerCollection BaseLayers { get; } = new();
}

public partial class Map
{
    public Map(SpatialReference spatialReference) => SpatialReference = spatialReference;

    public SpatialReference SpatialReference { get; }
    public Basemap Basemap { get; set; } = new();
    public double MinScale { get; set; }
    public double MaxScale { get; set; }
    public Envelope MaxExtent { get; set; }
    public LoadStatus LoadStatus { get; private set; }

    // Base layers, then operational layers with the layers of groups after their group.
    public IReadOnlyList<Layer> AllLayers => Flatten((Basemap?.BaseLayers ?? []).Concat(OperationalLayers)).ToList();

    public event EventHandler<LoadStatusEventArgs> LoadStatusChanged;

    // Nothing is asked for, so the map is loaded at once.
    public Task LoadAsync()
    {
        LoadStatus = LoadStatus.Loaded;
        LoadStatusChanged?.Invoke(this, new LoadStatusEventArgs { Status = LoadStatus });
        return Task.CompletedTask;
    }

    /// <summary>
    /// Clone goes through ToJson, so the copy keeps only the spatial reference and the layer kinds
    /// ToJson writes. Scales, max extent, reference layers and all other layers are lost, whereas
    /// the SDK's Clone copies the whole map.
    /// </summary>
    public Map Clone() => FromJson(ToJson());

    // Web map JSON with the spatial reference and the layers that have a service address.
    public string ToJson() => new JObject
    {
        ["spatialReference"] = new JObject { ["wkid"] = SpatialReference?.Wkid },
        ["operationalLayers"] = ToJson(OperationalLayers),
        ["baseMap"] = new JObject { ["baseMapLayers"] = ToJson(Basemap?.BaseLayers ?? []) }
    }.ToString(Newtonsoft.Json.Formatting.None);

    public static Map FromJson(string json)
    {
        var root = JObject.Parse(json);
        var wkid = (int?)root["spatialReference"]?["wkid"];
        var map = new Map(wkid == null ? null : SpatialReference.Create(wkid.Value));
        FromJson(root["operationalLayers"], map.OperationalLayers);
        FromJson(root["baseMap"]?["baseMapLayers"], map.Basemap.BaseLayers);
        return map;
    }

    private static IEnumerable<Layer> Flatten(IEnumerable<Layer> layers) =>
        layers.SelectMany(l => l is GroupLayer g ? Flatten(g.Layers).Prepend(l) : [l]);

    private static JArray ToJson(IEnumerable<Layer> layers) => new(layers.Select(l => (l switch
    {
        GroupLayer g => new JObject { ["layerType"] = "GroupLayer", ["layers"] = ToJson(g.Layers) },
        ArcGISTiledLayer t => new JObject { ["layerType"] = "ArcGISTiledMapServiceLayer", ["url"] = t.Source?.ToString() },
        ArcGISMapImageLayer m => new JObject { ["layerType"] = "ArcGISMapServiceLayer", ["url"] = m.Source?.ToString() },
        ArcGISVectorTiledLayer v => new JObject { ["layerType"] = "VectorTileLayer", ["url"] = v.Source?.ToString() },
        FeatureLayer { FeatureTable: ServiceFeatureTable s } => new JObject { ["layerType"] = "ArcGISFeatureLayer", ["url"] = s.Source?.ToString() },
        _ => null
    }) is { } o ? Describe(o, l) : null).Where(o => o != null));

    private static JObject Describe(JObject o, Layer layer)
    {
        o["id"] = layer.Id;
        o["title"] = layer.Name;
        o["visibility"] = layer.IsVisible;
        o["opacity"] = layer.Opacity;
        return o;
    }

    private static void FromJson(JToken layers, LayerCollection into)
    {
        foreach (var o in layers?.OfType<JObject>() ?? [])
        {
            var url = (string)o["url"] is { } u ? new Uri(u) : null;
            Layer layer = (string)o["layerType"] switch
            {
                "GroupLayer" => new GroupLayer(),
                "ArcGISTiledMapServiceLayer" => new ArcGISTiledLayer(url),
                "ArcGISMapServiceLayer" => new ArcGISMapImageLayer(url),
                "VectorTileLayer" => new ArcGISVectorTiledLayer(url),
                "ArcGISFeatureLayer" => new FeatureLayer(url),
                _ => null
            };
            if (layer == null)
                continue;
            layer.Id = (string)o["id"];
            layer.Name = (string)o["title"];
            layer.IsVisible = (bool?)o["visibility"] ?? true;
            layer.Opacity = (double?)o["opacity"] ?? 1;
            if (layer is GroupLayer group)
                FromJson(o["layers"], group.Layers);
            into.Add(layer);
        }
    }
}

public partial class Layer
{
    // Nothing is loaded, so no extent is known.
    public Envelope FullExtent { get; }
}

public partial class ArcGISTiledLayer
{
    // The service is not asked, so its tiling scheme is not known.
    public TileInfo TileInfo { get; }
}

/// <summary>
/// This enum declares no members, so only the default value 0 exists here. The SDK's
/// LayerViewStatus has flags such as Active, Loading and Error.
/// </summary>
public enum LayerViewStatus
{
}

public class LayerViewState
{
    public LayerViewStatus Status { get; init; }
    public Exception Error { get; init; }
}

public class LayerViewStateChangedEventArgs(Layer layer, LayerViewState layerViewState) : EventArgs
{
    public Layer Layer { get; } = layer;
    public LayerViewState LayerViewState { get; } = layerViewState;
}

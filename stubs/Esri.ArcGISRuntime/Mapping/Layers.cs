// Stand-in for the Esri ArcGIS Maps SDK: map layers; layers keep what they are given and load nothing.
using System.Collections.ObjectModel;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Rasters;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.Mapping;

public class LoadStatusEventArgs : EventArgs
{
    public LoadStatus Status { get; init; }
}

public abstract partial class Layer
{
    public string Id { get; set; }
    public string Name { get; set; }
    public bool IsVisible { get => _isVisible; set { _isVisible = value; OnPropertyChanged(nameof(IsVisible)); } }
    public double Opacity { get; set; } = 1;
    public bool ShowInLegend { get; set; } = true;

    // Nothing is loaded, so a retry has nothing to do.
    public Task RetryLoadAsync() => Task.CompletedTask;

    /// <summary>
    /// Nothing here raises Loaded or LoadStatusChanged, so their handlers never run in this stub,
    /// whereas the SDK raises them as a layer loads.
    /// </summary>
    public event EventHandler Loaded;
    public event EventHandler<LoadStatusEventArgs> LoadStatusChanged;
}

public class LayerCollection : ObservableCollection<Layer>
{
}

public partial class GroupLayer : Layer
{
}

public partial class FeatureLayer : Layer
{
    public FeatureLayer(Uri featureServiceUri) => FeatureTable = new ServiceFeatureTable(featureServiceUri);

    public FeatureTable FeatureTable { get; }
    public string DefinitionExpression { get; set; }
    public Renderer Renderer { get; set; }
}

public class RasterLayer : Layer
{
    /// <summary>
    /// This stub never sets Raster, so it is always null, unlike the SDK, where it is the raster
    /// the layer was made with.
    /// </summary>
    public Raster Raster { get; }
}

public partial class ArcGISTiledLayer(Uri source) : Layer
{
    public Uri Source { get; set; } = source;
}

public partial class ArcGISVectorTiledLayer(Uri source) : Layer
{
    public Uri Source { get; set; } = source;
}

public partial class ArcGISMapImageLayer(Uri source) : Layer
{
    public Uri Source { get; set; } = source;

    // The service is not asked, so no sublayer is known.
    public IReadOnlyList<ArcGISSublayer> Sublayers { get; } = [];
}

public abstract partial class ArcGISSublayer
{
    public long Id { get; set; }
    public bool IsVisible { get; set; } = true;
}

public partial class ArcGISMapImageSublayer : ArcGISSublayer
{
    public Renderer Renderer { get; set; }
}

public partial class WmsLayer(Uri source, IEnumerable<string> layerNames) : Layer
{
    public Uri Source { get; } = source;
}

public partial class WmtsLayer(Uri source, string layerId, string tileMatrixSetId) : Layer
{
    public Uri Source { get; } = source;
}

public class WebTiledLayer(string templateUri) : Layer
{
}

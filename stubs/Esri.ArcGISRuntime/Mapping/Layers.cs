// Stand-in for the Esri ArcGIS Maps SDK: map layers; layers keep what they are given and load nothing.
using System.Collections.ObjectModel;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Rasters;

namespace Esri.ArcGISRuntime.Mapping;

public class LoadStatusEventArgs : EventArgs
{
}

public abstract class Layer
{
    public string Id { get; set; }
    public string Name { get; set; }

    public event EventHandler Loaded;
    public event EventHandler<LoadStatusEventArgs> LoadStatusChanged;
}

public class LayerCollection : ObservableCollection<Layer>
{
}

public class GroupLayer : Layer
{
}

public class FeatureLayer : Layer
{
    public FeatureLayer(Uri featureServiceUri) => FeatureTable = new ServiceFeatureTable(featureServiceUri);

    public FeatureTable FeatureTable { get; }
}

public class RasterLayer : Layer
{
    public Raster Raster { get; }
}

public class ArcGISTiledLayer(Uri source) : Layer
{
    public Uri Source { get; } = source;
}

public class ArcGISVectorTiledLayer(Uri source) : Layer
{
    public Uri Source { get; } = source;
}

public class ArcGISMapImageLayer(Uri source) : Layer
{
    public Uri Source { get; } = source;
}

public class WmsLayer(Uri source, IEnumerable<string> layerNames) : Layer
{
    public Uri Source { get; } = source;
}

public class WmtsLayer(Uri source, string layerId, string tileMatrixSetId) : Layer
{
    public Uri Source { get; } = source;
}

public class WebTiledLayer(string templateUri) : Layer
{
}

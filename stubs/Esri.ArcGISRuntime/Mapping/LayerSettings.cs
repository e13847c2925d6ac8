// Stand-in for the Esri ArcGIS Maps SDK: what the layer manager sets on layers (scale range, the source after construction); nothing is loaded, so no spatial reference is known.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Mapping;

public partial class Layer
{
    public double MinScale { get; set; }
    public double MaxScale { get; set; }
    public SpatialReference SpatialReference { get; }
}

public partial class Basemap
{
    public LayerCollection ReferenceLayers { get; } = new();
}

public partial class ArcGISTiledLayer
{
    public ArcGISTiledLayer() : this((Uri)null) { }
}

public partial class ArcGISVectorTiledLayer
{
    public ArcGISVectorTiledLayer() : this((Uri)null) { }
}

public partial class ArcGISMapImageLayer
{
    public ArcGISMapImageLayer() : this((Uri)null) { }
}

public partial class WmtsLayer
{
    public WmtsLayer(Uri source, string layerId) : this(source, layerId, null) { }
}

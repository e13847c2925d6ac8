// Stand-in for the Esri ArcGIS Maps SDK: graphics and graphics overlays; they keep what they are given, nothing is drawn.
using System.Collections.ObjectModel;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.UI;

public class Graphic : GeoElement
{
    public Graphic()
    {
    }

    public Graphic(Geometry.Geometry geometry) => Geometry = geometry;

    public Geometry.Geometry Geometry { get; set; }
    public IDictionary<string, object> Attributes { get; } = new Dictionary<string, object>();
    public Symbol Symbol { get; set; }
    public bool IsVisible { get; set; } = true;
}

public class GraphicCollection : ObservableCollection<Graphic>
{
}

public class GraphicsOverlay
{
    public GraphicCollection Graphics { get; } = new();
}

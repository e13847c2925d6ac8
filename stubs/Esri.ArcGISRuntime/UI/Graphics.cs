// Stand-in for the Esri ArcGIS Maps SDK: graphics and graphics overlays; they keep what they are given, nothing is drawn.
using System.Collections.ObjectModel;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping.Labeling;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.UI;

public partial class Graphic : GeoElement
{
    public Graphic()
    {
    }

    public Graphic(Geometry.Geometry geometry) => Geometry = geometry;

    public Graphic(Geometry.Geometry geometry, Symbol symbol) : this(geometry) => Symbol = symbol;

    public Geometry.Geometry Geometry { get; set; }
    public IDictionary<string, object> Attributes { get; } = new Dictionary<string, object>();
    public Symbol Symbol { get; set; }
    public bool IsVisible { get; set; } = true;
    public int ZIndex { get; set; }
}

public partial class GraphicCollection : ObservableCollection<Graphic>
{
}

public partial class GraphicsOverlay
{
    public GraphicCollection Graphics { get; } = new();
    public string Id { get; set; }
    public bool IsVisible { get; set; } = true;
    public Renderer Renderer { get; set; }
    public bool LabelsEnabled { get; set; }
    public IList<LabelDefinition> LabelDefinitions { get; } = new List<LabelDefinition>();

    // The bounding box of the graphics' geometries; null when there is none.
    public Envelope Extent
    {
        get
        {
            var extents = Graphics.Select(g => g.Geometry?.Extent).Where(e => e is { IsEmpty: false }).ToList();
            return extents.Count == 0 ? null : new Envelope(extents.Min(e => e.XMin), extents.Min(e => e.YMin),
                extents.Max(e => e.XMax), extents.Max(e => e.YMax), extents[0].SpatialReference);
        }
    }
}

// Stand-in for the Esri ArcGIS Maps SDK: the overlays of a view, the overlay a graphic belongs to and a view's draw status; nothing is drawn.
using System.Collections.ObjectModel;
using Esri.ArcGISRuntime.Reduction;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.UI;

public class GraphicsOverlayCollection : ObservableCollection<GraphicsOverlay>
{
    public void AddRange(IEnumerable<GraphicsOverlay> overlays)
    {
        foreach (var overlay in overlays)
            Add(overlay);
    }
}

public partial class GraphicsOverlay
{
    public FeatureReduction FeatureReduction { get; set; }

    // A graphic knows the overlay it was added to.
    public GraphicsOverlay() => Graphics.CollectionChanged += (_, e) =>
    {
        foreach (var graphic in e.OldItems?.OfType<Graphic>() ?? [])
            graphic.GraphicsOverlay = null;
        foreach (var graphic in e.NewItems?.OfType<Graphic>() ?? [])
            graphic.GraphicsOverlay = this;
    };
}

public partial class Graphic
{
    public Graphic(Geometry.Geometry geometry, IEnumerable<KeyValuePair<string, object>> attributes, Symbol symbol) : this(geometry, symbol)
    {
        foreach (var attribute in attributes ?? [])
            Attributes[attribute.Key] = attribute.Value;
    }

    public Graphic(Geometry.Geometry geometry, IEnumerable<KeyValuePair<string, object>> attributes) : this(geometry, attributes, null)
    {
    }

    public GraphicsOverlay GraphicsOverlay { get; internal set; }
}

public enum DrawStatus { InProgress, Completed }

public class DrawStatusChangedEventArgs(DrawStatus status) : EventArgs
{
    public DrawStatus Status { get; } = status;
}

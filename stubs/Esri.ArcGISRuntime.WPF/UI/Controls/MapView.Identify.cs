// Stand-in for the Esri ArcGIS Maps SDK: the map view's map, visible area and identify; no layer answers, so identify finds nothing.
using System.Windows;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

namespace Esri.ArcGISRuntime.UI.Controls;

public partial class MapView
{
    private Map _map;

    // The view loads the map it is given once the caller is done with it, as a view that draws it would.
    public Map Map { get => _map; set { _map = value; Dispatcher.BeginInvoke(() => value?.LoadAsync()); } }
    public Polygon VisibleArea { get; set; }

    public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(Point screenPoint, double tolerance, bool returnPopupsOnly) =>
        Task.FromResult<IReadOnlyList<IdentifyLayerResult>>([]);
}

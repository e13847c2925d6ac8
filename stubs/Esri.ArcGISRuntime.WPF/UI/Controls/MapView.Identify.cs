// Stand-in for the Esri ArcGIS Maps SDK: the map view's map, visible area and identify; no layer answers, so identify finds nothing.
using System.Windows;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

namespace Esri.ArcGISRuntime.UI.Controls;

public partial class MapView
{
    // The view loads the map it is given once the caller is done with it, as a view that draws it would; bindings hear of each new map.
    public static readonly DependencyProperty MapProperty = DependencyProperty.Register(nameof(Map), typeof(Map), typeof(MapView),
        new PropertyMetadata(null, (d, e) => d.Dispatcher.BeginInvoke(() => (e.NewValue as Map)?.LoadAsync())));

    public Map Map { get => (Map)GetValue(MapProperty); set => SetValue(MapProperty, value); }
    public Polygon VisibleArea { get; set; }

    public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(Point screenPoint, double tolerance, bool returnPopupsOnly) =>
        Task.FromResult<IReadOnlyList<IdentifyLayerResult>>([]);
}

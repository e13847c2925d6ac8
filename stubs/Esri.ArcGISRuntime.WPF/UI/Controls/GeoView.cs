// Stand-in for the Esri ArcGIS Maps SDK: geo views, the map view's viewpoint, scale, overlays and callouts; the view keeps its viewpoint and reports each change as drawn once laid out, nothing is drawn.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI.Editing;

namespace Esri.ArcGISRuntime.UI.Controls;

public class MapViewInteractionOptions
{
    public bool IsPanEnabled { get; set; } = true;
    public bool IsZoomEnabled { get; set; } = true;
    public bool IsRotateEnabled { get; set; } = true;
}

public abstract class GeoView : Control
{
    // Map units (metres) per device-independent pixel at scale 1.
    private const double UnitsPerDip = 0.0254 / 96;
    private MapPoint _center;
    private double _scale = double.NaN;
    private double _rotation;

    public GraphicsOverlayCollection GraphicsOverlays { get; set; } = new();
    public bool IsAttributionTextVisible { get; set; } = true;

    public event EventHandler ViewpointChanged;
    public event EventHandler<DrawStatusChangedEventArgs> DrawStatusChanged;
    // No layer loads, so no layer view state changes.
    public event EventHandler<LayerViewStateChangedEventArgs> LayerViewStateChanged;

    protected double Scale => _scale;

    private double ViewWidth => Math.Max(ActualWidth, 1);
    private double ViewHeight => Math.Max(ActualHeight, 1);

    // A point keeps the scale unless one is given; other geometry is fitted into the view.
    public void SetViewpoint(Viewpoint viewpoint)
    {
        if (viewpoint.TargetGeometry is MapPoint center)
        {
            _center = center;
            _scale = double.IsNaN(viewpoint.TargetScale) ? _scale : viewpoint.TargetScale;
        }
        else if (viewpoint.TargetGeometry?.Extent is { IsEmpty: false } extent)
        {
            _center = extent.GetCenter();
            _scale = Math.Max(extent.Width / ViewWidth, extent.Height / ViewHeight) / UnitsPerDip;
        }
        _rotation = viewpoint.Rotation;
        OnViewpointChanged();
    }

    public Task<bool> SetViewpointAsync(Viewpoint viewpoint)
    {
        // The Esri SDK may animate to the viewpoint, and its task can end false when another
        // navigation interrupts it; this stub applies the viewpoint at once and always gives true.
        SetViewpoint(viewpoint);
        return Task.FromResult(true);
    }

    public Task<bool> SetViewpointRotationAsync(double angleDegrees)
    {
        // Applied at once with no animation, so the result is always true, unlike the SDK, where
        // an interrupted rotation can end false.
        _rotation = angleDegrees;
        OnViewpointChanged();
        return Task.FromResult(true);
    }

    // Null until a viewpoint is set.
    public Viewpoint GetCurrentViewpoint(ViewpointType viewpointType)
    {
        if (_center == null)
            return null;
        if (viewpointType == ViewpointType.CenterAndScale)
            return new Viewpoint(_center, _scale, _rotation);
        double halfWidth = ViewWidth * _scale * UnitsPerDip / 2, halfHeight = ViewHeight * _scale * UnitsPerDip / 2;
        return new Viewpoint(new Envelope(_center.X - halfWidth, _center.Y - halfHeight, _center.X + halfWidth, _center.Y + halfHeight,
            _center.SpatialReference));
    }

    public Point LocationToScreen(MapPoint location)
    {
        // Rotation is ignored here and in ScreenToLocation, whereas the Esri SDK includes the
        // view's rotation when it converts between screen and map points.
        var unitsPerDip = _scale * UnitsPerDip;
        return _center == null ? new Point(double.NaN, double.NaN)
            : new Point((location.X - _center.X) / unitsPerDip + ViewWidth / 2, (_center.Y - location.Y) / unitsPerDip + ViewHeight / 2);
    }

    public MapPoint ScreenToLocation(Point screenPoint)
    {
        var unitsPerDip = _scale * UnitsPerDip;
        return _center == null ? null
            : new MapPoint(_center.X + (screenPoint.X - ViewWidth / 2) * unitsPerDip, _center.Y - (screenPoint.Y - ViewHeight / 2) * unitsPerDip,
                _center.SpatialReference);
    }

    // Nothing is drawn, so no graphic is hit.
    public Task<IReadOnlyList<IdentifyGraphicsOverlayResult>> IdentifyGraphicsOverlaysAsync(Point screenPoint, double tolerance,
        bool returnPopupsOnly) => Task.FromResult<IReadOnlyList<IdentifyGraphicsOverlayResult>>([]);

    // Callouts are not shown.
    public void ShowCalloutAt(MapPoint location, CalloutDefinition definition)
    {
    }

    public void ShowCalloutAt(MapPoint location, UIElement calloutContent, Point screenOffset)
    {
    }

    public void ShowCalloutForGeoElement(GeoElement element, Point tapPosition, CalloutDefinition definition)
    {
    }

    public void DismissCallout()
    {
    }

    // The view as a PNG image: blank, as nothing is drawn.
    public Task<RuntimeImage> ExportImageAsync()
    {
        var bitmap = new RenderTargetBitmap((int)ViewWidth, (int)ViewHeight, 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(this);
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmap));
        using var stream = new MemoryStream();
        encoder.Save(stream);
        return Task.FromResult(new RuntimeImage(stream.ToArray()));
    }

    // The change is reported at once; the drawing of it once the view is laid out.
    private void OnViewpointChanged()
    {
        ViewpointChanged?.Invoke(this, EventArgs.Empty);
        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
        {
            DrawStatusChanged?.Invoke(this, new DrawStatusChangedEventArgs(DrawStatus.InProgress));
            DrawStatusChanged?.Invoke(this, new DrawStatusChangedEventArgs(DrawStatus.Completed));
        });
    }
}

public partial class MapView
{
    public double MapScale => Scale;
    public MapViewInteractionOptions InteractionOptions { get; set; } = new();
    public GeometryEditor GeometryEditor { get; set; }
    public SpatialReference SpatialReference => Map?.SpatialReference;

    public Task<bool> SetViewpointCenterAsync(MapPoint center) => SetViewpointAsync(new Viewpoint(center));

    public Task<bool> SetViewpointCenterAsync(MapPoint center, double scale) => SetViewpointAsync(new Viewpoint(center, scale));

    public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry) => SetViewpointAsync(new Viewpoint(boundingGeometry));

    public Task<bool> SetViewpointScaleAsync(double scale) =>
        GetCurrentViewpoint(ViewpointType.CenterAndScale)?.TargetGeometry is MapPoint center ? SetViewpointCenterAsync(center, scale) : Task.FromResult(false);

    public Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, Point screenPoint,
        double tolerance, bool returnPopupsOnly) => IdentifyGraphicsOverlayAsync(graphicsOverlay, screenPoint, tolerance, returnPopupsOnly, 1);
}

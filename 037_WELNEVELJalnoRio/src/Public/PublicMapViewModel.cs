/*
 * Adapts an ArcGIS Runtime MapView to the IMapPlugin interface. It re-raises mouse, viewpoint and
 * draw events as plugin events, registers layers, overlays, popups and context menus, and drives
 * drag and drop of point graphics. Init must run first to supply the MapView and its containers,
 * and OnImportsSatisfied then hooks the MapView events. Raw mouse handlers record positions and
 * drag state, and throttle timers later identify graphics at those positions to raise hover,
 * click, popup and drag-candidate updates. A group of internal layers stays in the operational
 * layers except while the map is serialized, and layer changes raise MapConfigChanged through a
 * throttle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Esri.ArcGISRuntime.UI.Editing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using WELNEVEL.Commons.EsriUtils.LayerUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Models;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Point = System.Windows.Point;

namespace WELNEVEL.JalnoRio.Public;

public class PublicMapViewModel : IMapPlugin, IPartImportsSatisfiedNotification
{
    private ILogger<PublicMapViewModel> _logger;

    /// <summary>
    /// Each public change to layers or overlays calls Invoke on this timer rather than raising
    /// MapConfigChanged itself; InvokeMapConfigChanged_Trottled is reached only through it.
    /// </summary>
    private readonly ThrottleTimer _invokeMapConfigChangedThrottleTimer;

    /// <summary>
    /// Started on every left-button press. Its callback runs the graphics identify at
    /// _lastMouseLeftButtonDownPosition, so the callback depends on that field being set first.
    /// </summary>
    private readonly ThrottleTimer _mouseLeftDownThrottleTimer;

    /// <summary>
    /// Started on every mouse move. Its callback does the hover identify, popup and drag-candidate
    /// work using the last stored move position.
    /// </summary>
    private readonly ThrottleTimer _mouseMoveThrottleTimer;

    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// Drives MapExtentChanged, while MapExtentChanging is raised on every viewpoint change without
    /// going through the timer.
    /// </summary>
    private readonly ThrottleTimer _viewpointChangedThrottleTimer;

    /// <summary>
    /// Copied from the matching DragAndDropList entry, or set by StartMoving. While it is true,
    /// MapView_PreviewMouseMove moves the dragged graphic's geometry to the cursor.
    /// </summary>
    private bool _changeCoordsDraggedObject;

    /// <summary>
    /// Last cursor applied through SetMapCursor. It is used to skip assigning the same cursor
    /// again.
    /// </summary>
    private Cursor _lastCursor;

    /// <summary>
    /// DateTime.Now ticks of the last button press. MapView_MouseUp compares it against 500 ms to
    /// decide whether a release counts as a click.
    /// </summary>
    private long _lastMouseDown;

    private Point _lastMouseLeftButtonDownPosition;

    /// <summary>
    /// Map position of the last mouse move. The throttled move handler passes it to
    /// MapMouseMoveThrottled.
    /// </summary>
    private MapPoint _lastMouseMoveMapPoint;

    private Point _lastMouseMovePosition;

    /// <summary>
    /// Id of the overlay whose graphic was last under the cursor, or null. While it is set,
    /// ShowMapTooltip does nothing, and the next hover on another overlay or on empty space raises
    /// OverlayMouseLeave for it.
    /// </summary>
    private string _lastOverlayEntered;

    /// <summary>
    /// Cursor shown while a drag is under way. It comes from the hovered overlay's DragAndDropList
    /// entry, or Hand when that entry has no cursor.
    /// </summary>
    private Cursor _moveCursor;

    private INotificationManager _notificationManager;

    public GroupLayer InternalGroupLayer;

    /// <summary>
    /// Order applied by SortMapLayers: each graphics overlay whose id is listed is moved to the
    /// position of that id in this list. Overlays with other ids are not moved directly.
    /// </summary>
    private static readonly List<string> LayerIds =
    [
        "UserMapLayers",
        "EnoutagesLayer",
        "_heatMapLayer",
        "_heatMapDetailLayer",
        "_dVypDetailLayer",
        "_dObnDetailLayer",
        "_kartogramLayer",
        "MistoHeatMapLayer",
        "MistoGraphicsLayer",
        "MeteoAlarmsLayer",
        "ppl_layer",
        "PplRouteLayerId",
        "SelectedMeteoAlarmLayer",
        "IT4ILayers",
        "TimeInfoLayersGroup",
        "AreasGraphicsLayer",
        "RENGraphicsLayer",
        "InfoLayer",
        "PlannedRoutesGLD",
        "GPGraphicLayerId",
        "NoteMapGraphicsLayer",
        "SOSGraphicsLayer",
        "ForeignVehicles",
        "RouteGraphicsLayer",
        "RoutesToIncidentGraphicsLayerId",
        "_stelRoadLayer",
        "JsdiGraphicsLayer",
        "SpatialInfoResultsShapes",
        "CoordResults",
        "SpatialInfoResultsMarkers",
        "routeGraphicsLayerId",
        "RouteStopGraphicsLayer",
        "PoiLayer",
        "SAPGL",
        "TracePointsGraphicsLayer",
        "TracesLayer",
        "HistoryTrackLayer",
        "DirectionsGraphicsLayerGL",
        "CallerAmlGraphicsLayerId",
        "SelectedLinesGL",
        "HoveredLinesGL",
        "InfoLayer",
        "SireneLayer",
        "FireUnitLayer",
        "ZpvLayer",
        "VoxSireneLayer",
        "IkisObjektLayer",
        "TermActionLayer",
        "VehicleGraphicsLayer",
        "CasBoatLayer",
        "frLayer",
        "VehicleLayer",
        "IncidentLayer",
        "SelectedIncidentsGraphicsLayer",
        "PreviewUdalostGL",
        "P4MTargetLayer",
        "DecorationsGL",
        "FeatureLayer",
    ];

    /// <summary>
    /// Set by a left-button press and cleared by a viewpoint change or by moving a dragged graphic.
    /// A release raises MapMouseClick only while it is still true.
    /// </summary>
    private bool _mouseDown;

    private MapInteractionMode _mapInteractionMode;

    /// <summary>
    /// Set by a double click so that the MouseUp that follows is swallowed whole: no drop, no drag
    /// reset and no click.
    /// </summary>
    private bool _mouseDoubleClick;
    /// <summary>
    /// True while MapView_ContextMenuOpening is working out which menu to show. While it is true,
    /// the throttled hover handler and ShowMapTooltip return early.
    /// </summary>
    public bool ContextMenuOpening { get; set; }
    public ContextMenu DefaultContextMenu { get; set; }

    /// <summary>
    /// Overlay ids that take part in drag and drop. Each entry holds whether the dragged graphic
    /// follows the cursor and which cursor to show during the drag.
    /// </summary>
    public List<(string id, bool changeCoordsDraggedObject, Cursor cursor)> DragAndDropList { get; set; } = [];

    public string DragDropGraphicsOverlayId { get; set; }

    /// <summary>
    /// Drag candidate: a point graphic on a drag-enabled overlay that is under the cursor, found by
    /// the throttled hover handler. A button press turns it into DraggedObject.
    /// </summary>
    public Graphic DragDropObject { get; set; }

    /// <summary>
    /// Graphic currently being dragged. It is non-null from a press on a drag candidate, or from
    /// StartMoving, until MapView_MouseUp.
    /// </summary>
    public Graphic DraggedObject { get; set; }

    public bool IsMouseOverMap { get; set; } = true;

    public MapControl MapControl { get; set; }

    public Dictionary<string, ContextMenu> MenuItemDictionary { get; set; } = [];

    public Popup Popup { get; set; }

    public Dictionary<string, Control> PopupContentDictionary { get; set; } = [];

    public Grid PopupPanel { get; set; }

    /// <summary>
    /// The internal group gets the id the layer lists filter out; the throttled handlers run on the UI thread.
    /// </summary>
    public PublicMapViewModel(IServiceProvider serviceProvider, ILogger<PublicMapViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        _invokeMapConfigChangedThrottleTimer = new ThrottleTimer(500, InvokeMapConfigChanged_Trottled);
        _mouseLeftDownThrottleTimer = new ThrottleTimer(100, MapView_MouseLeftDown_Trottled);
        _mouseMoveThrottleTimer = new ThrottleTimer(200, MapView_MouseMove_Trottled);
        _viewpointChangedThrottleTimer = new ThrottleTimer(500, MapView_ViewpointChanged_Trottled);
        InternalGroupLayer = new GroupLayer { Id = InternalLayerExtensions.InternalGroupLayerId };
        SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
        SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
    }

    public async Task ApplyExtent(Envelope extent)
    {
        await MapView.SetViewpointGeometryAsync(extent);
    }

    public event IdentifyGraphicsOverlayResultHandler ClickedOnGraphic;

    public void DisableDragDrop(string id)
    {
        // When no entry has this id, FirstOrDefault returns a default tuple and Remove finds
        // nothing, so the list is left unchanged. Only the first matching entry is removed.
        var e = DragAndDropList.FirstOrDefault(x => x.id == id);
        DragAndDropList.Remove(e);
    }

    public event DraggedGraphicHandler DraggedGraphic;

    public event DroppedGraphicHandler DroppedGraphic;

    public void EnableDragDrop(string id, bool changeCoords, Cursor cursor)
    {
        // Duplicate ids are not checked. Lookups use the first entry with the id, and
        // DisableDragDrop removes one entry per call.
        DragAndDropList.Add((id, changeCoords, cursor));
    }

    public event IdentifyGraphicsOverlayResultHandler EnterOrLeaveOnGraphic;

    public Point LastMouseRightButtonDownPosition { get; set; }

    public MapPoint LastMouseRightButtonDownMapPoint { get; set; }

    public async Task<BitmapSource> ExportMapScreenshot(int width, int height, int dpi)
    {
        // The export covers the whole view. GetCroppedBitmap then trims it to the requested size
        // around the centre.
        var image = await MapView.ExportImageAsync();
        await using var stream = await image.GetEncodedBufferAsync();
        var bitmapSource = new BitmapImage();

        bitmapSource.BeginInit();
        bitmapSource.StreamSource = stream;
        // OnLoad reads the whole stream during EndInit, so the buffer stream can be disposed by
        // the await using. Freeze makes the image read-only and usable from other threads.
        bitmapSource.CacheOption = BitmapCacheOption.OnLoad;
        bitmapSource.EndInit();
        bitmapSource.Freeze();
        var croppedBitmap = GetCroppedBitmap(bitmapSource, 0, 0, width, height);
        return GetBitmapImage(croppedBitmap);
    }

    /// <summary>
    /// A zero offset means the crop is centred on that axis. A size at least as large as the image
    /// clamps to the full image with offset 0. For example, a 1200x800 image with width 1000 and
    /// height 900 gives offsetX (1200-1000)/2 = 100, width 1000, offsetY 0 and height 800, so the
    /// rectangle is (100, 0, 1000, 800). A non-zero offset is used as given.
    /// </summary>
    private static CroppedBitmap GetCroppedBitmap(BitmapSource sourceImage, int offsetX, int offsetY, int width, int height)
    {
        if (offsetX == 0)
        {
            if (sourceImage.Width <= width)
            {
                offsetX         = 0;
                width           = (int)sourceImage.Width;
            }
            else
            {
                offsetX         = (int)((sourceImage.Width - width) / 2);
            }
        }

        if (offsetY == 0)
        {
            if (sourceImage.Height <= height)
            {
                offsetY         = 0;
                height          = (int)sourceImage.Height;
            }
            else
            {
                offsetY         = (int)((sourceImage.Height - height) / 2);
            }
        }
        var croppedBitmap = new Int32Rect(offsetX, offsetY, width, height);
        return new CroppedBitmap(source: sourceImage, sourceRect: croppedBitmap);
    }

    private static BitmapImage GetBitmapImage(CroppedBitmap croppedBitmap)
    {
        // Re-encodes the cropped bitmap as PNG into memory. The BitmapImage then loads from a
        // fresh MemoryStream over those bytes, so the result is a plain BitmapImage rather than a
        // CroppedBitmap that still refers to its source.
        var bitmapSource      = new BitmapImage();
        var bitmapFrame       = new PngBitmapEncoder();
        var myMemoryStream    = new MemoryStream();
        bitmapFrame.Frames.Add(BitmapFrame.Create(croppedBitmap));
        bitmapFrame.Save(myMemoryStream);
        bitmapSource.BeginInit();
        bitmapSource.StreamSource         = new MemoryStream(myMemoryStream.ToArray());
        bitmapSource.EndInit();

        return bitmapSource;
    }

    public Canvas GetDrawingCanvas()
    {
        return MapControl.DrawingCanvas;
    }

    public Envelope GetExtent()
    {
        // When there is no current viewpoint, a 0,0,0,0 envelope is returned instead of null.
        return MapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry)?.TargetGeometry?.Extent ?? new Envelope(0, 0, 0, 0);
    }

    public GroupLayer GetGroupLayer(string idOrName)
    {
        // Only top-level operational layers are searched, by id first and then by name. A layer
        // matching by id that is not a GroupLayer gives null from the cast, and the name search is
        // then tried.
        return MapView.Map.OperationalLayers.FirstOrDefault(x => x.Id == idOrName) as GroupLayer ?? MapView.Map.OperationalLayers.FirstOrDefault(x => x.Name == idOrName) as GroupLayer;
    }

    public Layer GetLayerByName(string layerName)
    {
        return MapView.Map.AllLayers.FirstOrDefault(x => x.Name == layerName);
    }

    public string GetMapJson()
    {
        // The internal group is taken out before serializing, so its layers do not appear in the
        // exported JSON.
        MapView.Map.OperationalLayers.Remove(InternalGroupLayer);
        var json = "";
        try
        {
            json = MapView.Map?.ToJson();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "GetMapJson");
            _notificationManager?.AddNotification(caption: "Chyba exportu mapy", ex.Message, NotificationTypeEnum.Error, NotificationTargetEnum.User);
            // On failure the error is logged, the user gets an error notification and an empty
            // string is returned. The finally block still puts the internal group back first.
            return "";
        }
        finally
        {
            // Restores the internal group at index 0 whether or not serialization succeeded. The
            // Contains check prevents a second copy.
            if (!MapView.Map.OperationalLayers.Contains(InternalGroupLayer))
            {
                MapView.Map.OperationalLayers.Insert(0, InternalGroupLayer);
            }
        }

        return json;
    }

    public double GetScale()
    {
        return MapView.MapScale;
    }

    public SpatialReference GetSpatialReference()
    {
        return MapView.SpatialReference;
    }

    public void HideCallout()
    {
        MapView.DismissCallout();
    }

    public async Task<List<Graphic>> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, MapPoint mapPoint,
        double tolerance = 0)
    {
        // A null point gives an empty list without calling the MapView. Otherwise the point is
        // converted to screen coordinates and the tolerance is applied around that screen point.
        if (mapPoint != null)
        {
            var screenPoint = MapView.LocationToScreen(mapPoint);
            var graphic     = await MapView.IdentifyGraphicsOverlayAsync(graphicsOverlay, screenPoint, tolerance, false);
            return graphic.Graphics.ToList();
        }

        return [];
    }

    public void InvokeMapConfigChanged()
    {
        _invokeMapConfigChangedThrottleTimer.Invoke();
    }

    public bool IsMinimalizeLeftExpander
    {
        // Forwards to MapControl, so it needs Init to have run.
        get => MapControl.IsMinimalizedLeftPanel;
        set => MapControl.IsMinimalizedLeftPanel = value;
    }

    private void InvokeMapConfigChanged_Trottled()
    {
        MapConfigChanged?.Invoke(MapView, EventArgs.Empty);
    }

    public bool IsReady => MapView.Map.LoadStatus == LoadStatus.Loaded;

    public event EventHandler MapConfigChanged;

    public event MapExtentChangedHandler MapExtentChanged;

    public event MapExtentChangingHandler MapExtentChanging;

    public void ZoomTo(MapPoint mapPoint)
    {
        // A point without a spatial reference is treated as being in spatial reference 5514.
        // GetPointFromMapPoint applies the same rule.
        if (mapPoint.SpatialReference == null)
        {
            mapPoint = new MapPoint(mapPoint.X, mapPoint.Y, SpatialReference.Create(5514));
        }

        MapView.SetViewpoint(new Viewpoint(mapPoint));
    }

    public event MapMouseClickHandler MapMouseClick;

    public event MapMouseDoubleClickHandler MapMouseDoubleClick;

    public event MapMouseDownHandler MapMouseDown;

    public event MapMouseDownHandler MapMouseLeftButtonDown;

    public event MapMouseMoveHandler MapMouseMove;

    public event MapMouseMoveHandler MapMouseMoveThrottled;

    public event MapMouseUpHandler MapMouseUp;

    public event MapMouseMoveHandler MapPreviewMouseMove;

    public event EventHandler MapRefresh;

    public event EventHandler MapRendered;

    public event EventHandler MapRendering;

    public double MapResolution
    {
        get { return MapViewUtils.GetMapResolution(MapView); }
    }

    public event MapToolActivateHandler MapToolActivate;

    public MapView MapView { get; private set; }

    public event OverlayMouseEnterHandler OverlayMouseEnter;

    public event OverlayMouseLeaveHandler OverlayMouseLeave;

    public void PanTo(MapPoint mapPoint)
    {
        // The returned task is not awaited, so this returns before the viewpoint change finishes.
        MapView.SetViewpointCenterAsync(mapPoint);
    }

    /// <summary>
    /// Always an empty list; no predefined scales are offered.
    /// </summary>
    public List<int> PredefinedMapScales => [];

    public async Task RefreshExtent()
    {
        // Re-applies the current bounding viewpoint, for example to make the view redraw with the
        // same extent.
        var extent = MapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry);
        if (extent != null)
        {
            await MapView.SetViewpointAsync(extent);
        }
    }

    private void RefreshMapLayers()
    {
        // Basemap layers are retried first, then the operational layers. Group layers recurse
        // through RefreshMapLayers(LayerCollection) before the group itself is retried. The
        // RetryLoadAsync tasks are not awaited.
        MapView.Map?.Basemap?.BaseLayers?.ForEach(x => x.RetryLoadAsync());
        MapView.Map?.OperationalLayers?.ForEach(x =>
        {
            if (x is GroupLayer grpLayer)
            {
                RefreshMapLayers(grpLayer.Layers);
            }

            x.RetryLoadAsync();
        });
    }

    /// <summary>
    /// Depth-first over nested group layers: children are retried before their parent group.
    /// </summary>
    private void RefreshMapLayers(LayerCollection collection)
    {
        collection?.ForEach(x =>
        {
            if (x is GroupLayer grpLayer)
            {
                RefreshMapLayers(grpLayer.Layers);
            }

            x.RetryLoadAsync();
        });
    }

    public void RefreshGraphicsOverlays()
    {
        // The overlays are copied to a list, cleared and re-added in the same order through the
        // application dispatcher. This makes the MapView take up every overlay again.
        Application.Current.Dispatcher.Invoke(() =>
        {
            var overlays = MapView.GraphicsOverlays.ToList();

            MapView.GraphicsOverlays.Clear();
            MapView.GraphicsOverlays.AddRange(overlays);
        });
    }

    /// <summary>
    /// Called after the system resumes from sleep. The overlays are re-attached through
    /// RefreshGraphicsOverlays.
    /// </summary>
    private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
    {
        if (e.Mode == PowerModes.Resume)
        {
            RefreshGraphicsOverlays();
        }
    }

    /// <summary>
    /// Called when the Windows session is unlocked. This re-attaches the overlays in the same way
    /// as on resume.
    /// </summary>
    private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
    {
        if (e.Reason == SessionSwitchReason.SessionUnlock)
        {
            RefreshGraphicsOverlays();
        }
    }

    public void SetMapInteractionMode(MapInteractionMode measure)
    {
        MapInteractionMode = measure;
    }

    /// <summary>
    /// Returns null when the point falls outside the MapView. The edges count as inside: with
    /// ActualWidth 800, X = 800 is returned but X = 800.5 gives null.
    /// </summary>
    public Point? GetPointFromMapPoint(MapPoint mapPoint)
    {
        if (mapPoint.SpatialReference == null)
        {
            mapPoint = new MapPoint(mapPoint.X, mapPoint.Y, SpatialReference.Create(5514));
        }

        var screenPoint = MapView.LocationToScreen(mapPoint);
        if (screenPoint.X < 0 || screenPoint.X > MapView.ActualWidth || screenPoint.Y < 0 || screenPoint.Y > MapView.ActualHeight)
        {
            return null;
        }

        return screenPoint;
    }

    public Layer SearchLayer(string url)
    {
        // The first layer whose URL matches wins. Group layers are searched depth-first through
        // SearchLayerInGroup before moving on to the next layer.
        foreach (var layer in MapView.Map.AllLayers)
        {
            if (LayerExtensions.GetUrl(layer) == url)
            {
                return layer;
            }

            if (layer is GroupLayer groupLayer)
            {
                var found = SearchLayerInGroup(url, groupLayer);
                if (found != null)
                {
                    return found;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Recursive depth-first walk of one group's layers. It returns the first URL match at any
    /// depth, or null.
    /// </summary>
    private Layer SearchLayerInGroup(string url, GroupLayer groupLayer)
    {
        foreach (var layer in groupLayer.Layers)
        {
            if (LayerExtensions.GetUrl(layer) == url)
            {
                return layer;
            }

            if (layer is GroupLayer innerGroupLayer)
            {
                var found = SearchLayerInGroup(url, innerGroupLayer);
                if (found != null)
                {
                    return found;
                }
            }
        }

        return null;
    }

    public MapInteractionMode MapInteractionMode { get; set; }

    public async Task RefreshMap(object sender, EventArgs e)
    {
        // Nothing happens unless MapRefresh has subscribers. Otherwise the extent is re-applied
        // and awaited, layer loads are retried, and then the event is raised with EventArgs.Empty
        // in place of a null argument.
        if (MapRefresh != null)
        {
            await RefreshExtent();
            RefreshMapLayers();
            MapRefresh.Invoke(sender, e ?? EventArgs.Empty);
        }
    }

    public void RegisterContextMenu(string lineOverlayId, ContextMenu contextMenu)
    {
        // Registering an overlay id again replaces its menu, so the last registration wins.
        if (MenuItemDictionary.ContainsKey(lineOverlayId))
        {
            MenuItemDictionary[lineOverlayId] = contextMenu;
        }
        else
        {
            MenuItemDictionary.Add(lineOverlayId, contextMenu);
        }
    }

    public void RegisterInternalLayer(Layer layer)
    {
        // The layer is marked internal before it joins the internal group, which GetMapJson leaves
        // out of the export.
        layer.SetIsInternal();
        InternalGroupLayer.Layers.Add(layer);
        InvokeMapConfigChanged();
    }

    public void RegisterLayer(GraphicsOverlay graphicsOverlay)
    {
        // With no overlay collection the overlay is not added, but MapConfigChanged is still
        // throttled through.
        MapView.GraphicsOverlays?.Add(graphicsOverlay);
        InvokeMapConfigChanged();
    }
    public void RegisterLayer(Layer layer)
    {
        MapView.Map?.OperationalLayers?.Add(layer);
        InvokeMapConfigChanged();
    }
    public void RegisterBasemapLayer(Layer layer)
    {
        MapView.Map?.Basemap?.BaseLayers?.Add(layer);
        InvokeMapConfigChanged();
    }

    public void RegisterPopupContent(string id, Control control)
    {
        // Registering an id again replaces its popup control. MapView_MouseMove_Trottled shows the
        // control for the first hovered overlay that has an entry.
        if (PopupContentDictionary.ContainsKey(id))
        {
            PopupContentDictionary[id] = control;
        }
        else
        {
            PopupContentDictionary.Add(id, control);
        }
    }

    public void RemoveInternalLayer(Layer layer)
    {
        InternalGroupLayer.Layers.Remove(layer);
        InvokeMapConfigChanged();
    }

    public void RemoveMapLayer(string id)
    {
        // Only top-level operational layers are matched. A graphics overlay with the same id is
        // removed as well, and MapConfigChanged is raised even when nothing was found.
        var layer = MapView?.Map?.OperationalLayers?.FirstOrDefault(x => x.Id == id);
        if (layer != null)
        {
            MapView?.Map?.OperationalLayers?.Remove(layer);
        }

        var graphic = MapView?.GraphicsOverlays?.FirstOrDefault(x => x.Id == id);
        if (graphic != null)
        {
            MapView?.GraphicsOverlays?.Remove(graphic);
        }

        InvokeMapConfigChanged();
    }

    public void SetActiveGeometryEditor(GeometryEditor geometryEditor)
    {
        MapView.GeometryEditor = geometryEditor;
    }

    public void SetIsPanEnabled(bool b)
    {
        if (MapView?.InteractionOptions != null)
        {
            MapView.InteractionOptions.IsPanEnabled = b;
        }
    }

    public void SetMap(Map map)
    {
        // The handler is unhooked from the old map and the internal group detached before the
        // swap; EnsureInternalGroupLayer re-adds it when the new map's load status changes, or at
        // once when the new map is already loaded.
        MapView.Map.LoadStatusChanged -= MapOnLoadStatusChanged;
        MapView?.Map?.OperationalLayers.Remove(InternalGroupLayer);
        MapView.Map = map;
        MapView.Map.LoadStatusChanged += MapOnLoadStatusChanged;
        if (MapView.Map.LoadStatus == LoadStatus.Loaded)
        {
            EnsureInternalGroupLayer();
        }
        InvokeMapConfigChanged();
    }

    public void SetMapCursor(Cursor cursor)
    {
        // Only cursors set through this method are tracked. A cursor assigned to the MapView some
        // other way is not seen by this comparison.
        if (_lastCursor != cursor)
        {
            MapView.Cursor = cursor;
            _lastCursor    = cursor;
        }
    }

    public void SetToolActive(string name, bool changeCursor)
    {
        MapToolActivate?.Invoke(name, changeCursor);
    }

    public void ShowCalloutAt(MapPoint location, CalloutDefinition definition)
    {
        MapView.ShowCalloutAt(location, definition);
    }

    public void ShowCalloutAt(MapPoint location, UIElement calloutContent)
    {
        MapView.ShowCalloutAt(location, calloutContent, default);
    }

    public void ShowCalloutForGeoElement(GeoElement graphic, Point point, CalloutDefinition definition)
    {
        MapView.ShowCalloutForGeoElement(graphic, point, definition);
    }

    public void ShowMapTooltip(List<MaptipResult> list)
    {
        // Shown only when there are results, no context menu is being resolved, the mouse is over
        // the map and no overlay graphic is hovered. Hovered graphics use their own registered
        // popup content instead.
        if (list == null)
        {
            return;
        }

        if (!list.Any())
        {
            return;
        }

        if (ContextMenuOpening)
        {
            return;
        }

        if (!IsMouseOverMap)
        {
            return;
        }

        if (!string.IsNullOrWhiteSpace(_lastOverlayEntered))
        {
            return;
        }

        PopupPanel.Children.Clear();
        var mapTipControl = new MapTooltipControl();
        mapTipControl.SetMaptipResults(list);
        PopupPanel.Children.Add(mapTipControl);

        // Closing and then opening makes the popup open again even when it was already open.
        Popup.IsOpen = false;
        Popup.IsOpen = true;
    }

    public void SortMapLayers()
    {
        // Each listed overlay that exists is moved to the index of its id in LayerIds, or to the
        // end when that index is past the collection. For example, with three overlays and
        // PoiLayer at list index 32, PoiLayer is moved to the last place.
        for (var i = 0; i < LayerIds.Count; i++)
        {
            var layer = MapView.GraphicsOverlays.FirstOrDefault(lyr => lyr.Id == LayerIds[i]);
            if (layer != null)
            {
                if (i >= MapView.GraphicsOverlays.Count)
                {
                    MapView.GraphicsOverlays.Move(MapView.GraphicsOverlays.IndexOf(layer), MapView.GraphicsOverlays.Count - 1);
                    continue;
                }
                MapView.GraphicsOverlays.Move(MapView.GraphicsOverlays.IndexOf(layer), i);
            }
        }
        InvokeMapConfigChanged();
    }

    public void StartMoving(Graphic graphic)
    {
        // Setting DraggedObject here, and not only DragDropObject, stops the throttled hover
        // handler from clearing the candidate. With _changeCoordsDraggedObject true, the next
        // button press and moves drag the graphic with the cursor.
        DragDropGraphicsOverlayId = graphic.GraphicsOverlay.Id;
        DragDropObject            = graphic;
        DraggedObject             = graphic;
        SetMapCursor(Cursors.Hand);
        _changeCoordsDraggedObject = true;
    }

    public async Task ZoomToAsync(double x, double y, double scale)
    {
        // The point is built without a spatial reference, unlike ZoomTo, which assigns 5514 in
        // that case.
        await MapView.SetViewpointCenterAsync(new MapPoint(x, y), scale);
    }

    public async Task ZoomToAsync(Geometry geometry)
    {
        if (geometry == null)
        {
            return;
        }

        // Any NaN bound in the extent makes this return without changing the viewpoint.
        if (Double.IsNaN(geometry.Extent.XMin))
        {
            return;
        }
        if (Double.IsNaN(geometry.Extent.XMax))
        {
            return;
        }
        if (Double.IsNaN(geometry.Extent.YMin))
        {
            return;
        }
        if (Double.IsNaN(geometry.Extent.YMax))
        {
            return;
        }

        var viewpoint = new Viewpoint(geometry);
        await MapView.SetViewpointAsync(viewpoint);
    }

    public void OnImportsSatisfied()
    {
        // Uses MapView, which only Init sets, so Init must be called before this. GetService gives
        // null when no INotificationManager is registered, and GetMapJson then skips the
        // notification.
        _notificationManager = _serviceProvider.GetService<INotificationManager>();
        MapView.MouseDown                               += MapView_MouseDown;
        MapView.MouseLeftButtonDown                     += MapView_MouseLeftButtonDown;
        MapView.MouseDoubleClick                        += MapView_MouseDoubleClick;
        MapView.MouseMove                               += MapView_MouseMove;
        MapView.MouseUp                                 += MapView_MouseUp;
        MapView.PreviewMouseMove                        += MapView_PreviewMouseMove;
        MapView.DrawStatusChanged                       += MapView_DrawStatusChanged;
        MapView.ViewpointChanged                        += MapView_ViewpointChanged;
        MapView.MouseRightButtonDown                    += MapView_MouseRightButtonDown;
        MapView.ContextMenuOpening                      += MapView_ContextMenuOpening;
        MapView.MouseEnter                              += MapView_MouseEnter;
        MapView.MouseLeave                              += MapView_MouseLeave;
    }

    private void MapView_MouseEnter(object sender, MouseEventArgs e)
    {
        IsMouseOverMap = true;
    }

    private void MapView_MouseLeave(object sender, MouseEventArgs e)
    {
        // The popup is closed when the mouse leaves, so no stale map tip stays outside the map.
        IsMouseOverMap = false;
        Popup.IsOpen   = false;
    }

    private void MapView_DrawStatusChanged(object sender, DrawStatusChangedEventArgs e)
    {
        if (e.Status == DrawStatus.Completed)
        {
            MapRendered?.Invoke(this, e);
        }
        else if (e.Status == DrawStatus.InProgress)
        {
            MapRendering?.Invoke(this, e);
        }
    }

    /// <summary>
    /// The flag is set before the first await and blocks hover popups while the identify runs.
    /// e.Handled suppresses the default WPF menu, so this handler opens the chosen menu itself.
    /// </summary>
    private async void MapView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        ContextMenuOpening = true;
        Popup.IsOpen       = false;
        e.Handled          = true;
        var position     = LastMouseRightButtonDownPosition;
        // Uses the position saved by MapView_MouseRightButtonDown, the press that opens the menu.
        var results      = await MapView.IdentifyGraphicsOverlaysAsync(position, 0, false);
        if (!results.Any())
        {
            // With no graphic under the cursor, the default map menu is shown and opened.
            MapView.ContextMenu        = DefaultContextMenu;
            MapView.ContextMenu.IsOpen = true;
            Popup.IsOpen = false;
            ContextMenuOpening = false;
            return;
        }

        var result = results.FirstOrDefault(x => MenuItemDictionary.ContainsKey(x.GraphicsOverlay.Id));
        if (result?.GraphicsOverlay.Id == null)
        {
            // Graphics were hit but none on an overlay with a registered menu. The default menu is
            // assigned, but IsOpen is not set on this path.
            MapView.ContextMenu = DefaultContextMenu;
            Popup.IsOpen        = false;
            ContextMenuOpening  = false;
            return;
        }

        if (!MenuItemDictionary.ContainsKey(result.GraphicsOverlay.Id))
        {
            Popup.IsOpen = false;
            ContextMenuOpening = false;
            return;
        }

        // The menu is taken from the first hit overlay that has a registration, and its
        // DataContext becomes that overlay's first graphic.
        var cotextMenu = MenuItemDictionary[result.GraphicsOverlay.Id];

        var graphic    = result.Graphics.FirstOrDefault();

        cotextMenu.DataContext = graphic;
        ConfigureContextMenuItems(cotextMenu.Items, result, graphic,results);
        MapView.ContextMenu    = cotextMenu;
        MapView.ContextMenu.IsOpen = true;
        Popup.IsOpen               = false;
        // The flag is reset on this path and on each early return above.
        ContextMenuOpening         = false;
    }

    /// <summary>
    /// Turns each MenuItem's CommandParameter into a CmdParam carrying the overlay id, the graphic
    /// and the item's own parameter. Non-MenuItem entries such as separators are skipped, and
    /// submenus are handled recursively.
    /// </summary>
    private static void ConfigureContextMenuItems(ItemCollection collection, IdentifyGraphicsOverlayResult x,
        Graphic graphic,IReadOnlyList<IdentifyGraphicsOverlayResult> results)
    {
        foreach (var col in collection)
        {
            var t = col as MenuItem;
            if (t != null)
            {
                // The first time through, Tag takes the item's original CommandParameter, and
                // later openings reuse that Tag. For example, the parameter "Delete" becomes
                // CmdParam(id, graphic, "Delete") each time, never a CmdParam wrapped in another.
                var cmd = new CmdParam(x.GraphicsOverlay.Id, graphic, t.Tag ??= t.CommandParameter);
                t.CommandParameter = cmd;

                // Resetting to null first makes bindings re-evaluate even when the same graphic is
                // assigned again. The value is the first graphic of the first identify result,
                // which can come from a different overlay than the one passed in.
                t.DataContext = null;
                t.DataContext = results[0].Graphics.FirstOrDefault();
                if (t.Items.Count > 0)
                {
                    ConfigureContextMenuItems(t.Items, x, graphic,results);
                }
            }
        }
    }

    private void MapView_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // A press on a hovered drag candidate starts the drag: panning is turned off so the map
        // stays still while the graphic moves. Any other press clears the drag state and turns
        // panning back on.
        if (DragDropObject != null)
        {
            DraggedObject                     = DragDropObject;
            MapView.InteractionOptions.IsPanEnabled = false;
            SetMapCursor(_moveCursor);
        }
        else
        {
            DraggedObject                     = null;
            DragDropGraphicsOverlayId         = null;
            MapView.InteractionOptions.IsPanEnabled = true;
        }

        // Timestamp for the 500 ms click test in MapView_MouseUp.
        _lastMouseDown = DateTime.Now.Ticks;
        var mapPoint    = MapViewUtils.GetPositionAsMapPoint(MapView, e);
        // Raised on every press, with a null graphic and overlay id when no drag started.
        DraggedGraphic?.Invoke(DragDropGraphicsOverlayId, DraggedObject, mapPoint);
        MapMouseDown?.Invoke(mapPoint, e.GetPosition(MapView), e);
    }

    private void MapView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Marks a left press as a possible click until a viewpoint change or a drag move clears
        // the mark.
        _mouseDown = true;
        var mapPoint = MapViewUtils.GetPositionAsMapPoint(MapView, e);
        MapMouseLeftButtonDown?.Invoke(mapPoint, e.GetPosition(MapView), e);
        var position = e.GetPosition(MapView);
        // Stored before the throttle starts, because the throttled identify reads this field
        // rather than the event arguments.
        _lastMouseLeftButtonDownPosition = position;
        _mouseLeftDownThrottleTimer.Invoke();
        if (DragDropObject != null)
        {
            DraggedObject                     = DragDropObject;
            MapView.InteractionOptions.IsPanEnabled = false;
            SetMapCursor(_moveCursor);
        }
        else
        {
            DraggedObject                     = null;
            DragDropGraphicsOverlayId         = null;
            MapView.InteractionOptions.IsPanEnabled = true;
        }

        _lastMouseDown = DateTime.Now.Ticks;

        DraggedGraphic?.Invoke(DragDropGraphicsOverlayId, DraggedObject, mapPoint);
    }
    /// <summary>
    /// Identify failures are logged and then treated like a miss. A miss raises
    /// ClickedOnGraphic(null), and hits raise one IdentityResult per hit overlay with its graphics.
    /// </summary>
    private async void MapView_MouseLeftDown_Trottled()
    {
        var position = _lastMouseLeftButtonDownPosition;
        IReadOnlyList<IdentifyGraphicsOverlayResult> results=null;
        try
        {
            results = await MapView.IdentifyGraphicsOverlaysAsync(position, 0, false);

        }
        catch (Exception exception)
        {
            _logger?.LogError(exception, "MapView_MouseLeftDown_Trottled");
        }
        if (results == null || results.Count == 0)
        {
            ClickedOnGraphic?.Invoke(null);
        }
        else
        {
            if (results.FirstOrDefault() != null)
            {
                ClickedOnGraphic?.Invoke(results.Select(result => new IdentityResult(result.GraphicsOverlay, result.Graphics.ToList()))
                    .ToList());
            }

        }
    }

    private void MapView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Lets MapView_MouseUp skip the release that follows, so a double click does not also end
        // a drag or raise MapMouseClick.
        _mouseDoubleClick = true;
        var mapPoint       = MapViewUtils.GetPositionAsMapPoint(MapView, e);
        var point          = e.GetPosition(MapView);
        MapMouseDoubleClick?.Invoke(mapPoint, point, e);
    }

    private void MapView_MouseMove(object sender, MouseEventArgs e)
    {
        // Every raw move closes the popup and clears its panel. The throttled handler reopens it
        // once the cursor settles over a graphic.
        Popup.IsOpen = false;
        PopupPanel.Children.Clear();
        var mapPoint = MapViewUtils.GetPositionAsMapPoint(MapView, e);
        _lastMouseMoveMapPoint = mapPoint;
        _lastMouseMovePosition = e.GetPosition(MapView);
        MapMouseMove?.Invoke(mapPoint, e);
        _mouseMoveThrottleTimer.Invoke();
    }
    private async void MapView_MouseMove_Trottled()
    {
        // Hover work is skipped while a context menu is being resolved or either button is held,
        // so presses and drags do not open popups.
        if (ContextMenuOpening)
        {
            return;
        }

        if (Mouse.LeftButton == MouseButtonState.Pressed)
        {
            return;
        }

        if (Mouse.RightButton == MouseButtonState.Pressed)
        {
            return;
        }

        var pos = _lastMouseMovePosition;
        IReadOnlyList<IdentifyGraphicsOverlayResult> results=null;
        try
        {
            results = await MapView.IdentifyGraphicsOverlaysAsync(pos, 0, false);

        }
        catch (Exception exception)
        {
            _logger?.LogError(exception, "MapView_MouseMove_Trottled");
        }

        // Nothing is under the cursor: the popup closes, leave is raised for the previous overlay,
        // and the drag candidate is dropped unless a drag is in progress.
        if (results == null || results.Count == 0)
        {
            Popup.IsOpen = false;
            EnterOrLeaveOnGraphic?.Invoke(null);

            if (_lastOverlayEntered != null)
            {
                OverlayMouseLeave?.Invoke(_lastOverlayEntered);
                _lastOverlayEntered = null;
            }

            if (DraggedObject == null)
            {
                SetMapCursor(Cursors.Arrow);
                DragDropObject = null;
            }
        }
        else
        {
            var graphicsOverlayResult = results.FirstOrDefault();
            if (graphicsOverlayResult != null && graphicsOverlayResult.Graphics.FirstOrDefault() is { } graphic)
            {
                // Leave is raised only when the hovered overlay changes. Enter is raised on each
                // throttled tick while a graphic of the first hit overlay stays under the cursor.
                if (_lastOverlayEntered != null && _lastOverlayEntered != graphicsOverlayResult.GraphicsOverlay.Id)
                {
                    OverlayMouseLeave?.Invoke(_lastOverlayEntered);
                }

                _lastOverlayEntered = graphicsOverlayResult.GraphicsOverlay.Id;

                OverlayMouseEnter?.Invoke(graphicsOverlayResult.GraphicsOverlay.Id, graphic);
            }

            EnterOrLeaveOnGraphic?.Invoke(results.Select(result => new IdentityResult(result.GraphicsOverlay, result.Graphics.ToList())).ToList());

            // Picks the first hit overlay with a DragAndDropList entry. Only a point graphic
            // becomes the drag candidate, and the entry's settings become the drag cursor and
            // follow-cursor flag.
            var res = results.FirstOrDefault(x => DragAndDropList.Any(y => y.id == x.GraphicsOverlay.Id));

            if (res != null)
            {
                var tuple    = DragAndDropList.FirstOrDefault(x => x.id == res.GraphicsOverlay.Id);
                var graphic2 = res.Graphics.FirstOrDefault();
                if (graphic2?.Geometry is MapPoint)
                {
                    DragDropGraphicsOverlayId = graphic2.GraphicsOverlay.Id;
                    DragDropObject            = graphic2;
                    SetMapCursor(Cursors.Hand);
                    _moveCursor                = tuple.cursor ?? Cursors.Hand;
                    _changeCoordsDraggedObject = tuple.changeCoordsDraggedObject;
                    // Along with the call at the end of the method, MapMouseMoveThrottled is
                    // raised twice on a tick that finds a drag candidate.
                    MapMouseMoveThrottled?.Invoke(_lastMouseMoveMapPoint, null);
                }
            }

            // Popups are not shown while a context menu is open. The content control of the first
            // hit overlay with a registration gets that overlay's first graphic as DataContext.
            if (!MapView.ContextMenu.IsOpen)
            {
                var t = results.FirstOrDefault(x => PopupContentDictionary.ContainsKey(x.GraphicsOverlay.Id));
                if (t != null)
                {
                    var popupContent = PopupContentDictionary[t.GraphicsOverlay.Id];
                    // Resetting to null makes bindings refresh even when the same graphic is
                    // assigned again.
                    popupContent.DataContext = null;
                    popupContent.DataContext = t.Graphics.FirstOrDefault();
                    PopupPanel.Children.Clear();
                    PopupPanel.Children.Add(popupContent);

                    Popup.IsOpen = false;
                    Popup.IsOpen = true;
                }
                else
                {
                    Popup.IsOpen = false;
                }
            }
        }
        MapMouseMoveThrottled?.Invoke(_lastMouseMoveMapPoint, null);
    }

    private async void MapView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        var   pos  = e.GetPosition(MapView);
        LastMouseRightButtonDownPosition = pos;
        LastMouseRightButtonDownMapPoint = MapViewUtils.GetPositionAsMapPoint(MapView, e);
    }

    private void MapView_MouseUp(object sender, MouseButtonEventArgs e)
    {
        // Swallows the release that ends a double click and clears the flag, so only that one
        // release is skipped.
        if (_mouseDoubleClick)
        {
            _mouseDoubleClick = false;
            return;
        }
        var   mapPoint     = MapViewUtils.GetPositionAsMapPoint(MapView, e);
        var   point        = e.GetPosition(MapView);
        // The drop is raised only when a drag had started. In every case the drag state is then
        // cleared, the arrow cursor set and panning turned back on.
        if (DragDropGraphicsOverlayId != null && DraggedObject != null)
        {
            DroppedGraphic?.Invoke(DragDropGraphicsOverlayId, DraggedObject, mapPoint);
        }

        DraggedObject     = null;
        DragDropObject    = null;
        DragDropGraphicsOverlayId = null;
        SetMapCursor(Cursors.Arrow);
        MapView.InteractionOptions.IsPanEnabled = true;

        MapMouseUp?.Invoke(mapPoint, e);

        // A release counts as a click only within 500 ms of the last press, with no pan or drag
        // since a left press. For example, a release 300 ms after the press with no movement of
        // the view raises MapMouseClick, but one at 600 ms does not.
        if (TimeSpan.FromTicks(DateTime.Now.Ticks - _lastMouseDown).TotalMilliseconds <500 && _mouseDown)
        {
            MapMouseClick?.Invoke(mapPoint, point, e);
        }
    }

    private void MapView_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        // The arrow cursor is forced on preview moves when not dragging. Hover can then set Hand
        // again through the throttled handler.
        if (DraggedObject == null)
        {
            SetMapCursor(Cursors.Arrow);
        }

        if (DraggedObject != null)
        {
            // A drag clears the click mark, and the graphic follows the cursor only when the
            // overlay's entry, or StartMoving, allowed coordinate changes.
            _mouseDown = false;
            if (_changeCoordsDraggedObject)
            {
                DraggedObject.Geometry = MapViewUtils.GetPositionAsMapPoint(MapView, e);
            }
        }

        var mapPoint = MapViewUtils.GetPositionAsMapPoint(MapView, e);
        MapPreviewMouseMove?.Invoke(mapPoint, e);
    }

    private void MapView_ViewpointChanged(object sender, EventArgs e)
    {
        // Any view change, including a pan after a press, cancels the pending click.
        _mouseDown = false;
        _viewpointChangedThrottleTimer?.Invoke();
        // TargetGeometry is read without a null check, so a viewpoint is assumed to have one
        // whenever it exists.
        var extent    = MapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry)?.TargetGeometry.Extent;
        var scale     = MapView.MapScale;
        var resolution = MapResolution;
        MapExtentChanging?.Invoke(extent, scale, resolution);
    }

    private void MapView_ViewpointChanged_Trottled()
    {

        var extent    = MapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry)?.TargetGeometry.Extent;
        var scale     = MapView.MapScale;
        var resolution = MapResolution;
        MapExtentChanged?.Invoke(extent, scale, resolution);
    }

    private void MapOnLoadStatusChanged(object sender, LoadStatusEventArgs e)
    {
        try
        {
            // Runs through the application dispatcher, so the operational layers are changed on
            // the UI thread whichever thread raised the load status change.
            Application.Current.Dispatcher.Invoke(EnsureInternalGroupLayer);
        }
        catch (Exception ex)
        {

            _logger.LogError(ex.Message, ex);
        }
    }

    private void EnsureInternalGroupLayer()
    {
        // Inserts the internal group at index 0 only when it is missing. A null map or layer
        // collection gives null rather than false, so nothing is inserted.
        if (MapView?.Map?.OperationalLayers?.Contains(InternalGroupLayer) == false)
        {
            MapView?.Map?.OperationalLayers.Insert(0, InternalGroupLayer);
        }
    }

    public void Init(MapView mapView, IMapContainer mapContainer, MapControl mapControl)
    {
        // Must run before any member that uses MapView, MapControl, Popup or PopupPanel, including
        // OnImportsSatisfied. The internal group is appended here, while later restores insert it
        // at index 0.
        MapView            = mapView;
        DefaultContextMenu = mapContainer.MapContextMenu;
        Popup              = mapContainer.Popup;
        PopupPanel         = mapContainer.PopupPanel;
        MapControl         = mapControl;
        MapView.Map.OperationalLayers.Add(InternalGroupLayer);
    }
}

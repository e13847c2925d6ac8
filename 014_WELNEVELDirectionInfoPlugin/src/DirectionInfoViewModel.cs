/*
 * Draws on-screen arrows from a reference point, either the map centre or the mouse cursor, toward
 * the nearest targets of each configured Direction, and can route from a clicked point to the
 * nearest facilities. Map events update the cached position, scale and canvas size, redraw arrows
 * at once from the targets already loaded, and fire throttle timers whose callbacks reload targets
 * from a feature service query or from a database loader. Loaded targets fill each Direction's
 * TargetList and TextList, which ShowArrows turns into ScreenArrow objects on the map's drawing
 * canvas. The SaP direction takes its targets from the vehicles service's loaded collection
 * instead. OnImportsSatisfied must run before Initialized, because Initialized uses the services
 * it resolves.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Http;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.NetworkAnalysis;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.DirectionInfoPlugin.DAO;
using WELNEVEL.DirectionInfoPlugin.MenuItems;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.DirectionInfoPlugin.Models.Enums;
using WELNEVEL.DirectionInfoPlugin.Utils;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.Extensions;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Color = System.Drawing.Color;
using Point = System.Windows.Point;

namespace WELNEVEL.DirectionInfoPlugin;

public class DirectionInfoViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    /// <summary>
    /// Oracle filter template: {0} is the geometry column, {1} and {2} are the reference point
    /// given twice as both corners of a degenerate rectangle, and {3} is passed to sdo_num_res to
    /// cap the nearest-neighbour result count. CreateQueryParameters fills {0} with "shape" and {3}
    /// with the direction's MaxCount.
    /// </summary>
    private const string WhereClausuleOracle = "sdo_nn({0},mdsys.sdo_geometry(2003,null,null, mdsys.sdo_elem_info_array(1,1003,3), mdsys.sdo_ordinate_array({1}, {2}, {1}, {2})), 'sdo_num_res={3}',1) = 'TRUE'";
    
    /// <summary>
    /// PostGIS filter template: {0} and {1} are the reference X and Y, and {2} is the search
    /// distance, so ST_DWithin keeps only rows within that distance of the point.
    /// </summary>
    private const string WhereClausulePG = "ST_Dwithin(shape, ST_GeomFromText('POINT({0} {1})',5514),{2})"; //5514 SRID

    /// <summary>
    /// Multiplies every Direction.MaxDistance before it is used as a radius or cutoff, so a
    /// MaxDistance of 50 becomes 50000 in map units.
    /// </summary>
    private const int DistanceFactor = 1000;
    public static int TokenExpirationTime = 10;
    private IMapPlugin _mapPlugin;
    private DirectionInfoPluginProperties _properties;
    private IVehicles _vehicles;
    private IRouting _routing;
    private INotificationManager _notificationManager;
    private IControlManager _controlManager;
    private IServiceProvider _serviceProvider;
    private ILogger<DirectionInfoViewModel> _logger;

    //platno pro vykresleni sipek
    private Canvas _parentGrid;

    //posledni pozice kurzoru na mape
    private MapPoint _lastPosition;

    //posledni extent kurzoru na mape
    private Envelope _lastExtent;

    //aktualni scala mapy
    private int _mapScale;

    //sirka aktualniho okna mapy
    private double _mapWidth;

    //vyska aktoalniho ookna mapy
    private double _mapHeight;

    /// <summary>
    /// Calls ExtentChanged once map extent changes settle; it is rebuilt in
    /// _properties_CommonPropertiesUpdated and stays null until that first runs.
    /// </summary>
    private ThrottleTimer _extentChangedThrottleTimer;

    /// <summary>
    /// Calls MousePositionChanged once cursor movement settles; it is cancelled when the mouse
    /// leaves the overlay, so no reload fires for the last position.
    /// </summary>
    private ThrottleTimer _mousePositionChangedThrottleTimer;
    /// <summary>
    /// Captured in the constructor; LoadNearestPoints marshals list updates and arrow drawing back
    /// onto it after awaiting the feature query.
    /// </summary>
    private readonly Dispatcher _dispatcher;

    private bool _sapLoaded;
    private MapVisualizer _mapVisualizer;

    //bod, kter se hybe s kurzorem mysi
    private Graphic _movingMapPoint;

    //bod pri plazeni
    private Graphic _dragedMapPoint;

    //pocitadlo pro zakazani posunu mapy
    private int _moveMapDisabledCount;

    /// <summary>
    /// Recreated on every solve in PopulateParemetersAndSolveRouteAsync; only the latest instance
    /// is kept.
    /// </summary>
    private ClosestFacilityTask _routingTask;

    public DirectionInfoPluginProperties Properties => _properties;

    /// <summary>
    /// Stays null when no vehicles service is registered, because SetSAPDirections returns before
    /// creating it.
    /// </summary>
    public Direction SapDirection { get; set; }

    #region Properties

    /// <summary>
    /// Set to true on every change of the loaded SaP collection and raises PropertyChanged, so
    /// bound UI can react once data arrives.
    /// </summary>
    public bool SapLoaded
    {
        get => _sapLoaded;
        set
        {
            _sapLoaded = value;
            PropertyChanged.Raise(() => SapLoaded);
        }
    }

    /// <summary>
    /// The timer instance is replaced each time common properties are updated, so callers should
    /// read this property each time instead of keeping the returned timer.
    /// </summary>
    public ThrottleTimer ExtentChangedThrottleTimer => _extentChangedThrottleTimer;

    #endregion

    #region Public methods

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Only stores the provider and the current thread's dispatcher; services are resolved later in
    /// OnImportsSatisfied.
    /// </summary>
    public DirectionInfoViewModel(IServiceProvider serviceProvider, ILogger<DirectionInfoViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        _dispatcher = Dispatcher.CurrentDispatcher;
    }

    #endregion

    #region IPartImportsSatisfiedNotification

    public void OnImportsSatisfied()
    {
        // GetService returns null for unregistered services, so each of these fields may be null,
        // and the rest of the class checks them before use.
        _mapPlugin = _serviceProvider?.GetService<IMapPlugin>();
        _properties = _serviceProvider?.GetService<DirectionInfoPluginProperties>();
        _vehicles = _serviceProvider?.GetService<IVehicles>();
        _routing = _serviceProvider?.GetService<IRouting>();
        _notificationManager = _serviceProvider?.GetService<INotificationManager>();
        _mapVisualizer = _serviceProvider?.GetService<MapVisualizer>();
        _controlManager = _serviceProvider?.GetService<IControlManager>();
    }

    #endregion

    /// <summary>
    /// Called by DirectionInfoPlugin.Initialized: draws on the map's canvas, builds the expander's
    /// list, prepares the SaP direction and subscribes to the map and to the settings.
    /// </summary>
    public void Initialized()
    {
        // The canvas is passed to each ScreenArrow in ShowArrows and is emptied whenever common
        // properties are updated.
        _parentGrid = _mapPlugin?.GetDrawingCanvas();
        InitializeControls();
        SetSAPDirections();

        if (_mapPlugin != null)
        {
            _mapPlugin.MapToolActivate += _mapPlugin_MapToolActivate;
            _mapPlugin.MapPreviewMouseMove += _mapPlugin_MapPreviewMouseMove;
            _mapPlugin.MapMouseClick += _mapPlugin_MapMouseClick;
            _mapPlugin.MapMouseLeftButtonDown += _mapPlugin_MapMouseLeftButtonDown;
            _mapPlugin.MapMouseUp += _mapPlugin_MapMouseUp;
            _mapPlugin.MapExtentChanging += _mapPlugin_MapExtentChanging;
            _mapPlugin.MapRefresh += _mapPlugin_MapRefresh;
            _mapPlugin.OverlayMouseLeave += MapPluginOnMapMouseLeave;
        }

        if (_properties != null)
        {
            _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
            _properties.PropertyChanged += _properties_PropertyChanged;
            // Runs the handler once by hand so both throttle timers exist before the first map
            // event; otherwise the ?.Invoke calls on them would do nothing.
            _properties_CommonPropertiesUpdated();
            RegisterDirections();
        }
    }

    #region Methods

    private void InitializeControls()
    {
        // Without the expander control the list box is never created, and the rest of the view
        // model still works.
        if (_controlManager?.GetMenuControl(typeof(DirectionVisibilityExpander)).Control is not Telerik.Windows.Controls.RadExpander radExpander)
        {
            return;
        }

        var listboxControl = new Graphics.ListBoxControl(this);
        listboxControl.DirectionListBox.SelectionChanged += DirectionListBox_SelectionChanged;
        radExpander.Content = listboxControl;
    }

    #region Sap

    private void SetSAPDirections()
    {
        if (_vehicles == null)
        {
            return;
        }

        // Defaults for the SaP direction: a MinScale of 500000 means its arrows show only while
        // the map scale is at or below 500000, and the label background is Aqua with alpha 60.
        SapDirection = new Direction(null, null, null)
        {
            DisplayName = "SaP",
            MinScale = 500000,
            MaxDistance = 50,
            LineThickness = 2,
            LineColor = Colors.Aqua,
            FontColor = Colors.Black,
            BackgroundFontColor = System.Windows.Media.Color.FromArgb(60, Colors.Aqua.R, Colors.Aqua.G, Colors.Aqua.B),
        };
        SapDirection.PropertyChanged += SapDirection_PropertyChanged;
        _vehicles.LoadedSapCollection.CollectionChanged += LoadedSapCollection_CollectionChanged;
    }

    /// <summary>
    /// Any change to the loaded collection removes the current SaP arrows and reloads them, but
    /// only when the direction is active and the scale is in range; for example, scale 250000
    /// passes with MinScale 500000 and no MaxScale, while 750000 fails and leaves no arrows.
    /// </summary>
    private void LoadedSapCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        SapLoaded = true;
        SapDirection.ArrowList.ForEach(a => { a.Remove(); });
        if ((SapDirection.Center || SapDirection.Cursor)
            && (SapDirection.MaxScale == null || SapDirection.MaxScale <= _mapScale)
            && (SapDirection.MinScale == null || _mapScale <= SapDirection.MinScale))
        {
            LoadSapDirections();
        }
    }

    private void LoadSapDirections()
    {
        // Returns with an empty or missing collection, leaving TargetList and TextList as they
        // were.
        if (_vehicles?.LoadedSapCollection == null || !_vehicles.LoadedSapCollection.Any())
        {
            return;
        }


        SapDirection.TargetList.Clear();
        SapDirection.TextList.Clear();

        MapPoint posMapPoint = null;

        // Center wins over Cursor; when neither is set the point stays null, GetDistance then
        // returns 0 for every vehicle, and the order falls back to collection order.
        if (SapDirection.Center)
        {
            posMapPoint = new MapPoint(_lastExtent.GetCenter().X, _lastExtent.GetCenter().Y, _mapPlugin?.GetSpatialReference());
        }
        else if (SapDirection.Cursor)
        {
            posMapPoint = new MapPoint(_lastPosition.X, _lastPosition.Y, _mapPlugin?.GetSpatialReference());
        }

        // Sorts the vehicles by planar distance from the reference point and keeps the first
        // MaxCount, adding position and text in step so the two lists stay index-aligned for
        // ShowArrows.
        _vehicles.LoadedSapCollection
            .Select(sap => new
            {
                sap = sap, distance = GetDistance(sap.Position, posMapPoint)
            })
            .OrderBy(a => a.distance)
            .Select(a => a.sap)
            .Take(SapDirection.MaxCount)
            .ToList()
            .ForEach(p =>
            {
                SapDirection.TargetList.Add(p.Position);
                SapDirection.TextList.Add(p.Text);
            });
        ShowArrows(SapDirection);
    }

    /// <summary>
    /// Straight-line planar distance in map units, for example (0,0) to (3,4) gives 5; a null point
    /// yields 0 instead of failing.
    /// </summary>
    private double GetDistance(MapPoint p1, MapPoint p2)
    {
        if (p1 == null || p2 == null)
        {
            return 0;
        }

        return Math.Sqrt(Math.Pow(p1.X - p2.X, 2d) + Math.Pow(p1.Y - p2.Y, 2d));
    }

    #endregion

    /// <summary>
    /// reakce na aktivaci jineho maptoolu
    /// na smaz cervene pode kurzorem mysi a vymazani vypoctu na mapovou tecku pri stisknuti tlacitka - operace s jednou directionou navazana
    /// </summary>
    private void _mapPlugin_MapToolActivate(string sender, bool changeCursor)
    {
        // The tool is activated under ToString() when a closest-facilities pick starts, so only
        // another tool's activation cancels the pending pick, turns off that direction's
        // ClosestFacilities and clears its route.
        if (ToString() != sender && _movingMapPoint != null)
        {
            Direction direction = _properties?.Directions.First(p =>
                p.MapPointGraphic != null && p.MapPointGraphic.Equals(_movingMapPoint));
            if (direction != null)
            {
                direction.ClosestFacilities = false;
                _mapVisualizer?.ClearRoute(direction, true);
            }

            _movingMapPoint = null;
        }
    }

    /// <summary>
    /// reakce na pohyb kursoru mysi
    /// </summary>
    private void _mapPlugin_MapPreviewMouseMove(MapPoint position, MouseEventArgs e)
    {
        // While the counter is positive each move event is swallowed and decrements it by one, so
        // the map ignores exactly that many moves.
        if (_moveMapDisabledCount > 0)
        {
            e.Handled = true;
            _moveMapDisabledCount--;
            return;
        }

        // Caches the cursor position and map size first, because ShowArrows and the throttled
        // reload read these fields.
        _lastPosition = position;
        _mapWidth = _mapPlugin?.MapView.ActualWidth ?? 0;
        _mapHeight = _mapPlugin?.MapView.ActualHeight ?? 0;
        _mousePositionChangedThrottleTimer?.Invoke();
        // Cursor directions are redrawn at once from the targets they already hold; fresh targets
        // arrive later through the throttled MousePositionChanged.
        _properties?.Directions.Where(p => p.Cursor).ForEach(p =>
        {
            p.ArrowList.ForEach(a => { a.Remove(); });
            if ((p.MaxScale == null || p.MaxScale <= _mapScale) 
                && (p.MinScale == null || _mapScale <= p.MinScale))
            {
                ShowArrows(p);
            }
        });
        // SaP targets come from memory, so they are recomputed directly on each move instead of
        // through the throttle.
        if (_vehicles?.LoadedSapCollection != null && SapDirection != null && SapDirection.Cursor)
        {
            SapDirection.ArrowList.ForEach(a => { a.Remove(); });
            if ((SapDirection.MaxScale == null || SapDirection.MaxScale <= _mapScale) 
                && (SapDirection.MinScale == null || _mapScale <= SapDirection.MinScale))
            {
                LoadSapDirections();
            }
        }

        // The pending pick marker follows the cursor until MapMouseClick places it.
        if (_movingMapPoint != null)
        {
            _movingMapPoint.Geometry = position;
        }

        // Marking the event handled while dragging keeps the map from panning under the dragged
        // marker.
        if (_dragedMapPoint != null)
        {
            _dragedMapPoint.Geometry = position;
            e.Handled = true;
        }
    }

    /// <summary>
    /// A click while a pick marker is pending fixes the point for the direction owning that marker
    /// and starts both loaders with it, so routes to the nearest facilities are built from the
    /// clicked location.
    /// </summary>
    private void _mapPlugin_MapMouseClick(MapPoint mapPoint, Point position, MouseEventArgs e)
    {
        if (_movingMapPoint != null)
        {
            Direction direction = _properties?.Directions.FirstOrDefault(p =>
                Equals(p.MapPointGraphic, _movingMapPoint));
            if (direction == null)
            {
                return;
            }
            _movingMapPoint = null;
            
            LoadNearestPoints(direction, mapPoint);
            LoadNearestPointsFromDatabase(direction, mapPoint);
        }
    }

    /// <summary>
    /// Identifies graphics within a tolerance of 5 on the route overlay; a drag starts only when
    /// the hit graphic is some direction's pick marker.
    /// </summary>
    private async void _mapPlugin_MapMouseLeftButtonDown(MapPoint mapPoint, Point position, MouseButtonEventArgs e)
    {
        if (_mapPlugin == null || _properties == null || _mapVisualizer == null)
        {
            return;
        }

        var graphics =
            await _mapPlugin.IdentifyGraphicsOverlayAsync(_mapVisualizer.RouteGraphicsOverlay, mapPoint, 5.0);
        var graphic = graphics?.FirstOrDefault();
        if (graphic == null)
        {
            return;
        }

        //kontroluju, zda jsem kliknul na bod kurzoru
        foreach (Direction direction in _properties.Directions)
        {
            if (direction.MapPointGraphic != null && graphic == direction.MapPointGraphic)
            {
                _dragedMapPoint = graphic;
            }
        }
    }

    /// <summary>
    /// Ends a drag and reruns both loaders from the marker's dropped geometry, which
    /// MapPreviewMouseMove kept in step with the cursor.
    /// </summary>
    private void _mapPlugin_MapMouseUp(MapPoint position, MouseEventArgs e)
    {
        if (_dragedMapPoint != null)
        {
            Direction direction = _properties?.Directions.FirstOrDefault(p =>
                p.MapPointGraphic != null && p.MapPointGraphic.Equals(_dragedMapPoint));
            _dragedMapPoint = null;
            if (direction != null)
            {
                LoadNearestPoints(direction, direction.MapPointGraphic?.Geometry as MapPoint);
                LoadNearestPointsFromDatabase(direction, direction.MapPointGraphic?.Geometry as MapPoint);
            }
        }
    }

    private void _mapPlugin_MapExtentChanging(Envelope extent, double scale, double resolution)
    {
        _lastExtent = extent;
        // The scale is truncated to an int, and every MinScale/MaxScale check in the class
        // compares against this value.
        _mapScale = (int)scale;
        _mapWidth = _mapPlugin?.MapView.ActualWidth ?? 0;
        _mapHeight = _mapPlugin?.MapView.ActualHeight ?? 0;

        // Center directions are redrawn at once from the targets they hold; arrows are removed
        // first, so an out-of-range direction is left without arrows.
        _properties?.Directions.Where(p => p.Center)
            .ForEach(p =>
            {
                p.ArrowList.ForEach(a => { a.Remove(); });

                if ((p.MaxScale == null || p.MaxScale <= _mapScale) 
                    && (p.MinScale == null || _mapScale <= p.MinScale))
                {
                    ShowArrows(p);
                }
            });
        if (_vehicles?.LoadedSapCollection != null && SapDirection != null && SapDirection.Center)
        {
            SapDirection.ArrowList.ForEach(a => { a.Remove(); });
            if ((SapDirection.MaxScale == null || SapDirection.MaxScale <= _mapScale) 
                && (SapDirection.MinScale == null || _mapScale <= SapDirection.MinScale))
            {
                LoadSapDirections();
            }
        }

        // Every extent change restarts the throttle, so ExtentChanged runs only after the changes
        // settle.
        _extentChangedThrottleTimer?.Invoke();
    }

    /// <summary>
    /// A non-empty ConnectionString selects the database loader, otherwise the feature service
    /// loader is used. The return inside the lambda only skips to the next direction; out-of-range
    /// directions have their target and text lists emptied.
    /// </summary>
    private void ExtentChanged()
    {
        _properties?.Directions.Where(p => p.Center).ForEach(p =>
        {
            if ((p.MaxScale == null || p.MaxScale <= _mapScale) && (p.MinScale == null || _mapScale <= p.MinScale))
            {
                if (!string.IsNullOrWhiteSpace(p.ConnectionString))
                {
                    LoadNearestPointsFromDatabase(p);
                }
                else
                {
                    LoadNearestPoints(p);
                }

                return;
            }

            p.TargetList.Clear();
            p.TextList.Clear();
        });
    }

    /// <summary>
    /// Unlike ExtentChanged, an out-of-range cursor direction keeps its old lists here.
    /// </summary>
    private void MousePositionChanged()
    {
        _properties?.Directions.Where(p => p.Cursor).ForEach(p =>
        {
            if ((p.MaxScale == null || p.MaxScale <= _mapScale) && (p.MinScale == null || _mapScale <= p.MinScale))
            {
                if (!string.IsNullOrWhiteSpace(p.ConnectionString))
                {
                    LoadNearestPointsFromDatabase(p);
                }
                else
                {
                    LoadNearestPoints(p);
                }
            }
        });
    }

    /// <summary>
    /// reakce na novy projekt
    /// vycisteni grafiky prepocet konstant podle zadaneho casu
    /// </summary>
    private void _properties_CommonPropertiesUpdated()
    {
        // Clears every arrow from the canvas when the project's common settings change.
        _parentGrid?.Children.Clear();

        // Intervals are floored at 250, so a setting of 100 becomes 250 while 400 stays 400.
        _extentChangedThrottleTimer =
            new ThrottleTimer((int)Math.Max(_properties.ExtentChangedInterval, 250), ExtentChanged);

        _mousePositionChangedThrottleTimer =
            new ThrottleTimer((int)Math.Max(_properties.MousePositionChangedInterval, 250), MousePositionChanged);

        // Logs each direction's service URL once per settings update.
        _properties?.Directions?.ForEach(direction =>
            _logger?.LogInformation("use service with url: {0}", direction.Url));

        _mapVisualizer?.ClearRoute();
    }

    private void _properties_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // A replaced Directions collection needs its handlers attached again, so the new
        // collection and its items are wired up.
        if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName.Equals("Directions"))
        {
            RegisterDirections();
        }
    }

    private void RegisterDirections()
    {
        if (_properties == null)
        {
            return;
        }

        // Subscribes to the collection and to each existing item, so property changes on any
        // direction reach DirectionInfoPlugin_PropertyChanged.
        _properties.Directions.CollectionChanged += Directions_CollectionChanged;
        _properties.Directions.ForEach(p => { p.PropertyChanged += DirectionInfoPlugin_PropertyChanged; });
    }

    /// <summary>
    /// Added directions are wired and loaded at once; removed ones only have their arrows taken off
    /// the canvas.
    /// </summary>
    private void Directions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (Direction direction in e.NewItems)
            {
                direction.PropertyChanged += DirectionInfoPlugin_PropertyChanged;
                LoadNearestPoints(direction);
            }
        }

        if (e.OldItems != null)
        {
            foreach (Direction direction in e.OldItems)
            {
                direction.ArrowList.ForEach(p => { p.Remove(); });
            }
        }
    }

    /// <summary>
    /// For an active, in-range direction a Center or Cursor change triggers a full reload and any
    /// other change only redraws; otherwise the pending query is cancelled and the arrows are
    /// removed. Color and ClosestFacilities changes are handled afterwards.
    /// </summary>
    private void DirectionInfoPlugin_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (sender is Direction direction)
        {
            if ((direction.Center || direction.Cursor)
                && (direction.MaxScale == null || direction.MaxScale <= _mapScale)
                && (direction.MinScale == null || _mapScale <= direction.MinScale))
            {
                if (!string.IsNullOrEmpty(e.PropertyName)
                    && (e.PropertyName.Equals("Center") || e.PropertyName.Equals("Cursor")))
                {
                    LoadNearestPoints(direction);
                }
                else
                {
                    ShowArrows(sender as Direction);
                }
            }
            else
            {
                direction.TokenSource?.Cancel();
                direction.ArrowList.ForEach(p => { p.Remove(); });
            }

            // Recolors the pick marker, the dragged marker and the route graphics only while
            // ClosestFacilities is on, converting the WPF color to System.Drawing.
            if (e.PropertyName is "LineColor" or "LineBrush")
            {
                Color newColor = Color.FromArgb(direction.LineColor.A, direction.LineColor.R, direction.LineColor.G,
                    direction.LineColor.B);
                if (direction.ClosestFacilities)
                {
                    if (direction.MapPointGraphic != null)
                    {
                        ChangeGraphicColor(direction.MapPointGraphic, newColor);
                    }
                    if (_dragedMapPoint != null)
                    {
                        ChangeGraphicColor(_dragedMapPoint, newColor);
                    }
                    foreach (Graphic graphic in direction.RouteGraphics)
                    {
                        ChangeGraphicColor(graphic, newColor);
                    }
                }
            }
            
            if (e.PropertyName is "ClosestFacilities")
            {
                // Without a routing URL the user is told, through notifications or a message box,
                // and the flag is reset; that assignment raises this handler again with the flag
                // off.
                if (string.IsNullOrWhiteSpace(_routing?.ClosestFacilitiesUrl) && direction.ClosestFacilities)
                {
                    if (_notificationManager != null)
                    {
                        _notificationManager.AddNotification("Hledání tras",
                            "Není nastavena url služby pro vyhledání nejbližších tras",
                            NotificationTypeEnum.Error,
                            _properties?.NotificationTarget ?? NotificationTargetEnum.WatchTower);
                    }
                    else
                    {
                        RadWindowHelper.ShowErrorMB("Hledání tras",
                            "Není nastavena url služby pro vyhledání nejbližších tras");
                    }
                    direction.ClosestFacilities = false;
                    return;
                }

                // Any toggle clears this direction's previous route first.
                _mapVisualizer?.ClearRoute(direction);
                if (direction.ClosestFacilities)
                {
                    // Only one direction can await a pick, so the direction that owns the current
                    // marker is switched off, which raises this handler for it and clears its
                    // route.
                    if (_movingMapPoint != null)
                    {
                        Direction oldDirection = _properties?.Directions.FirstOrDefault(p =>
                            Equals(p.MapPointGraphic, _movingMapPoint));
                        if (oldDirection != null)
                        {
                            oldDirection.ClosestFacilities = false;
                        }
                    }
                    Color color = Color.FromArgb(direction.LineColor.A, direction.LineColor.R, direction.LineColor.G, direction.LineColor.B);
                    // The new marker starts at the last cursor position and then follows the mouse
                    // until a click places it.
                    direction.MapPointGraphic = _mapVisualizer?.ShowMapPoint(_lastPosition, color);
                    _movingMapPoint = direction.MapPointGraphic;
                    // Activating a tool under this view model's own name is how
                    // _mapPlugin_MapToolActivate tells its own activation from other tools.
                    _mapPlugin?.SetToolActive(ToString(), false);
                }
            }
        }
    }

    /// <summary>
    /// Only simple marker and simple line symbols are recolored; other symbol types are left as
    /// they are.
    /// </summary>
    private void ChangeGraphicColor(Graphic graphic, Color color)
    {
        if (graphic.Symbol is SimpleMarkerSymbol markerSymbol)
        {
            markerSymbol.Color = color;
        }

        if (graphic.Symbol is SimpleLineSymbol lineSymbol)
        {
            lineSymbol.Color = color;
        }
    }

    private void SapDirection_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if ((SapDirection.Cursor || SapDirection.Center)
            && (SapDirection.MaxScale == null || SapDirection.MaxScale <= _mapScale)
            && (SapDirection.MinScale == null || _mapScale <= SapDirection.MinScale))
        {
            LoadSapDirections();
        }
        else
        {
            SapDirection.ArrowList.ForEach(p => { p.Remove(); });
        }
    }

    /// <summary>
    /// Clears the selection straight away, so the list never keeps a selected item.
    /// </summary>
    private void DirectionListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is Telerik.Windows.Controls.RadListBox listBox)
        {
            listBox.SelectedItem = null;
        }
    }

    /// <summary>
    /// reakce na redraw mapy
    /// </summary>
    private void _mapPlugin_MapRefresh(object sender, EventArgs e)
    {
        // Empties each cached full target list on redraw, so GetNearestedFromAllTarget downloads
        // it again on the next use.
        _properties?.Directions.ForEach(direction =>
        {
            if (direction.AllTargetList != null && direction.AllTargetList.Any())
            {
                direction.AllTargetList.Clear();
            }
        });
    }

    private void MapPluginOnMapMouseLeave(string id)
    {
        _mousePositionChangedThrottleTimer.Cancel();
    }

    /// <summary>
    /// Planar distance from each feature's point geometry to the position, sorted ascending and cut
    /// to num features.
    /// </summary>
    private List<Feature> TakeNearest(MapPoint currenPosition, IList<Feature> points, int num)
    {
        return points
            .Select(point => new
            {
                point,
                length = Math.Sqrt(Math.Pow(currenPosition.X - point.Geometry.AsPoint().X, 2d) +
                                   Math.Pow(
                                       currenPosition.Y - point.Geometry.AsPoint().Y, 2d))
            })
            .OrderBy(a => a.length)
            .Select(a => a.point)
            .Take(num).ToList();
    }

    /// <summary>
    /// Builds the spatial filter per vendor with radius r = MaxDistance * DistanceFactor.
    /// EsriDefault intersects an approximate circle of radius r. EsriDefaultRectangle moves the
    /// point by ±r on both axes, so MaxDistance 2 gives a 4000 by 4000 square. PostgreSQL and
    /// Oracle use the where-clause templates, and any other vendor gets no filter.
    /// </summary>
    private QueryParameters CreateQueryParameters(Direction direction, MapPoint posMapPoint)
    {
        QueryParameters queryParameters = new QueryParameters()
        {
            ReturnGeometry = true,
        };

        switch (direction.DbVendor)
        {
            case SDEDatabaseVendor.EsriDefault:
                Esri.ArcGISRuntime.Geometry.Geometry geometry = AproxCircleGenerator.CreateRing(posMapPoint, direction.MaxDistance * DistanceFactor);
                queryParameters.SpatialRelationship = SpatialRelationship.Intersects;
                queryParameters.Geometry = geometry;
                break;
            case SDEDatabaseVendor.EsriDefaultRectangle:
                var minPoint =
                    GeometryEngine.Move(posMapPoint, -direction.MaxDistance * DistanceFactor,
                        -direction.MaxDistance * DistanceFactor) as MapPoint;
                var maxPoint =
                    GeometryEngine.Move(posMapPoint, direction.MaxDistance * DistanceFactor,
                        direction.MaxDistance * DistanceFactor) as MapPoint;
                Envelope extend = new Envelope(minPoint, maxPoint);
                queryParameters.SpatialRelationship = SpatialRelationship.Intersects;
                queryParameters.Geometry = extend;
                break;
            case SDEDatabaseVendor.PostgreSQL:
                queryParameters.WhereClause = string.Format(WhereClausulePG, posMapPoint.X, posMapPoint.Y, direction.MaxDistance * DistanceFactor);
                break;
            case SDEDatabaseVendor.Oracle:
                queryParameters.WhereClause = string.Format(WhereClausuleOracle, "shape", posMapPoint.X, posMapPoint.Y,
                    direction.MaxCount);
                break;
        }

        return queryParameters;

    }

    /// <summary>
    /// Chooses the reference point (centre, cursor, or the given pick point), queries the
    /// direction's feature service, and on the dispatcher either builds closest-facility routes or
    /// refills TargetList and TextList and redraws the arrows.
    /// </summary>
    private async void LoadNearestPoints(Direction direction, MapPoint closestFacilitiesPosition = null)
    {
        MapPoint posMapPoint = null;

        if (direction.Center)
        {
            posMapPoint = new MapPoint(_lastExtent.GetCenter().X, _lastExtent.GetCenter().Y, _mapPlugin?.GetSpatialReference());
        }
        else if (direction.Cursor)
        {
            posMapPoint = new MapPoint(_lastPosition.X, _lastPosition.Y, _mapPlugin?.GetSpatialReference());
        }
        else if (direction.ClosestFacilities)
        {
            posMapPoint = closestFacilitiesPosition;
        }

        if (posMapPoint == null)
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(direction.Url))
        {
            return;
        }
        // A non-empty token is appended to the layer URL as a query string parameter.
        FeatureLayer featureLayer = new FeatureLayer(new Uri(direction.Url + (string.IsNullOrEmpty(direction.Token) ? "" : "?token=" + direction.Token)));

        if (featureLayer.FeatureTable is not ServiceFeatureTable featureTable)
        {
            _logger?.LogError("Feature table is null!");
            return;
        }

        // Cancels this direction's earlier query; the earlier call then ends in the
        // TaskCanceledException catch below and never writes its stale results.
        if (direction.TokenSource != null)
        {
            await direction.TokenSource.CancelAsync();
        }

        direction.TokenSource = new CancellationTokenSource();

        try
        {
            QueryParameters queryParameters = CreateQueryParameters(direction, posMapPoint);

            FeatureQueryResult featureQueryResult = await featureTable.QueryFeaturesAsync(queryParameters,
                QueryFeatureFields.LoadAll, direction.TokenSource.Token);

            if (featureQueryResult == null)
                return;

            List<Feature> features = new List<Feature>();
            foreach (Feature feature in featureQueryResult)
            {
                // Each feature is refreshed before being collected for the dispatcher step.
                feature.Refresh();
                features.Add(feature);
            }

            _dispatcher.Invoke(() =>
            {
                if (closestFacilitiesPosition != null)
                {
                    CreateClosestFacilities(direction, closestFacilitiesPosition, features.ToArray());
                }
                else
                {
                    direction.TargetList.Clear();
                    direction.TextList.Clear();

                    IList<Feature> lst;
                    // For these vendors the query returns everything inside the search area, so
                    // the results are sorted by distance here and trimmed to MaxCount; the Oracle
                    // query already limits its count through sdo_num_res.
                    if (new[]
                        {
                            SDEDatabaseVendor.PostgreSQL, SDEDatabaseVendor.EsriDefault,
                            SDEDatabaseVendor.EsriDefaultRectangle
                        }
                        .Contains(direction.DbVendor))
                    {
                        lst = TakeNearest(posMapPoint, features, direction.MaxCount);
                    }
                    else
                    {
                        lst = features;
                    }
                    foreach (Feature item in lst)
                    {
                        MapPoint featureCenter = item?.Geometry?.Extent?.GetCenter();
                        if (featureCenter != null)
                        {
                            direction.TargetList.Add(featureCenter);
                        }

                        // Text is added only when an attribute is chosen and not "-"; TextList can
                        // then be shorter than TargetList, and ShowArrows shows no attribute text
                        // at all when the counts differ.
                        if (!string.IsNullOrWhiteSpace(direction.SelectedAttribute) &&
                            direction.SelectedAttribute != "-" && item?.Attributes.Count > 0)
                        {
                            Field field = featureTable.GetField(direction.SelectedAttribute);
                            if (field != null && item.Attributes.TryGetValue(field.Name, out object attValue))
                            {
                                string text = attValue?.ToString() ?? string.Empty;
                                direction.TextList.Add(text);
                            }
                        }
                    }
                    ShowArrows(direction);
                }
            });
        }
        catch (TaskCanceledException e)
        {
            _logger?.LogError(e.Message);
        }
    }

    /// <summary>
    /// Builds default closest-facility parameters with every feature as a facility and the given
    /// point as the only incident, asks for routes only, travelling toward the facilities, and
    /// returns up to MaxCount facilities within an impedance cutoff of 100. It returns null without
    /// routing or after a web error.
    /// </summary>
    private async Task<ClosestFacilityResult> PopulateParemetersAndSolveRouteAsync(Direction direction, MapPoint center,
        IList<GeoElement> features)
    {
        try
        {
            if (_routing == null)
            {
                return null;
            }

            _routingTask = await ClosestFacilityTask.CreateAsync(new Uri(_routing.ClosestFacilitiesUrl));

            ClosestFacilityParameters parameters = await _routingTask.CreateDefaultParametersAsync();

            // Facilities keep the order of features, so a facility index in the result also
            // indexes features in CreateClosestFacilities.
            IEnumerable<Facility> facilities = features.Select(feature => new
                {
                    oldFeature = feature,
                    newFacilities = new Facility(feature.Geometry.Extent.GetCenter())
                })
                .Select(a => a.newFacilities);

            List<Incident> incidents = new List<Incident>() { new(center) };

            parameters.SetFacilities(facilities);
            parameters.SetIncidents(incidents);

            parameters.ReturnRoutes = true;
            parameters.ReturnPointBarriers = false;
            parameters.ReturnPolylineBarriers = false;
            parameters.ReturnDirections = false;

            parameters.DefaultImpedanceCutoff = 100.0;

            parameters.DefaultTargetFacilityCount = direction.MaxCount;
            parameters.TravelDirection = TravelDirection.ToFacility;
            parameters.OutputSpatialReference = SpatialReference.Create(102067);

            return await _routingTask.SolveClosestFacilityAsync(parameters);
        }
        catch (ArcGISWebException e)
        {
            _logger?.LogError(e.Message);
        }

        return null;
    }

    /// <summary>
    /// Clears this direction's old route, trims the candidates, solves, and draws a route line plus
    /// an X marker for each ranked facility, storing attribute, length and time on both graphics.
    /// </summary>
    private async void CreateClosestFacilities(Direction direction, MapPoint center, IList<GeoElement> features)
    {
        _mapVisualizer?.ClearRoute(direction, false);
        if (_routing == null || !features.Any())
        {
            return;
        }

        // Above ClosestFacilitiesMaxCount candidates, only that many nearest ones are sent to the
        // solver.
        if (features.Count > _routing.ClosestFacilitiesMaxCount)
        {
            features = RemoveOtherFeatures(center, features);
        }

        direction.RouteGraphics.Clear();

        ClosestFacilityResult result = await PopulateParemetersAndSolveRouteAsync(direction, center, features);
        if (result == null)
        {
            return;
        }

        // Facility indexes ranked for incident 0; position i in this list drives the line width
        // below.
        var indexes = result.GetRankedFacilityIndexes(0);

        for (int i = 0; i < indexes.Count; i++)
        {
            var index = indexes[i];
            var currentRoute = result.GetRoute(index, incidentIndex: 0);

            Color hilightColor = Color.FromArgb(direction.LineColor.A, direction.LineColor.R, direction.LineColor.G,
                direction.LineColor.B);
            var simpleMarkerSymbol =
                new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.X, hilightColor, size: 20.0);
            var resultGraphic =
                new Graphic(result.Facilities[index].Geometry, simpleMarkerSymbol);

            // Width grows with rank: the first ranked route is 2 wide and the third is 6.
            var width = (i + 1) * 2;

            var routeSymbol =
                new SimpleLineSymbol(SimpleLineSymbolStyle.Dash, hilightColor, width);

            // "-" means no attribute, so the lookup uses an empty name and the value stays empty
            // unless such a key exists.
            string attributeName =
                direction.SelectedAttribute.Equals("-") ? string.Empty : direction.SelectedAttribute;
            string attributeValue = string.Empty;
            if (features[index].Attributes.TryGetValue(attributeName,
                    out object attributeValueObject))
            {
                attributeValue = attributeValueObject?.ToString();
            }

            Graphic route = currentRoute != null
                ? new Graphic(currentRoute.RouteGeometry, routeSymbol)
                : null;
            // Length and time are only formatted when a route exists; otherwise both stay empty.
            string length = currentRoute != null ? GetLength(currentRoute.TotalLength) : String.Empty;
            string time = currentRoute != null ? GetTime(currentRoute.TravelTime.TotalMinutes) : String.Empty;
            if (route != null)
            {
                route.Attributes["attributeName"] = attributeName;
                route.Attributes["attributeValue"] = attributeValue;
                route.Attributes["length"] = length;
                route.Attributes["time"] = time;
                direction.RouteGraphics.Add(route);
                _mapVisualizer?.ShowRoute(route);
            }


            if (resultGraphic != null)
            {
                resultGraphic.Attributes["attributeName"] = attributeName;
                resultGraphic.Attributes["attributeValue"] = attributeValue;
                resultGraphic.Attributes["length"] = length;
                resultGraphic.Attributes["time"] = time;
                direction.RouteGraphics.Add(resultGraphic);
                _mapVisualizer?.ShowRoute(resultGraphic);
            }
        }
    }

    /// <summary>
    /// Formats minutes: 135 becomes "2 h 15 min", 45.4 becomes "45 min", and exactly 60 stays "60
    /// min" because the test is strictly greater.
    /// </summary>
    private string GetTime(double time)
    {
        return time > 60 ? $"{Math.Floor(time / 60)} h {Math.Round(time % 60)} min" : $"{Math.Round(time)} min";
    }

    /// <summary>
    /// Formats meters: 2345 becomes 2.35 Km with the culture's decimal separator, and 800.6 becomes
    /// "801 m".
    /// </summary>
    private string GetLength(double length)
    {
        return length > 1000 ? $"{Math.Round((length / 1000), 2)} Km" : $"{Math.Round(length, 0)} m";
    }

    /// <summary>
    /// Drops features without geometry, sorts the rest by distance from the centre of their extent,
    /// and keeps ClosestFacilitiesMaxCount of them, or 1 when no routing service exists.
    /// </summary>
    private List<GeoElement> RemoveOtherFeatures(MapPoint center, IList<GeoElement> features)
    {
        return features
            .Where(feature => feature.Geometry != null)
            .Select(feature => new
            {
                feature, point = feature.Geometry?.Extent?.GetCenter()
            })
            .Select(a => new
            {
                a,
                length = Math.Sqrt(Math.Pow((center.X - a.point.X), 2d) +
                                   Math.Pow((center.Y - a.point.Y), 2d))
            })
            .OrderBy(a => a.length)
            .Select(a => a.a.feature)
            .Take(_routing?.ClosestFacilitiesMaxCount ?? 1).ToList();
    }

    /// <summary>
    /// Database counterpart of LoadNearestPoints: picks the reference point the same way, converts
    /// it into the database's coordinate system, loads points through one of two paths, converts
    /// them back with CoordinateNormalizer, then either routes to them or shows them as arrows.
    /// </summary>
    private async void LoadNearestPointsFromDatabase(Direction direction, MapPoint closestFacilitiesPosition = null)
    {
        MapPoint posMapPoint = null;

        if (direction.Center)
        {
            posMapPoint = new MapPoint(_lastExtent.GetCenter().X, _lastExtent.GetCenter().Y, _mapPlugin?.GetSpatialReference());
        }
        else if (direction.Cursor)
        {
            posMapPoint = new MapPoint(_lastPosition.X, _lastPosition.Y, _mapPlugin?.GetSpatialReference());
        }
        else if (direction.ClosestFacilities)
        {
            posMapPoint = closestFacilitiesPosition;
        }

        if (posMapPoint == null)
        {
            return;
        }

        // For NSJTSK the axes are swapped and negated, so a map point (-700000, -1100000) becomes
        // (1100000, 700000).
        if (direction.DBEpsgCode == EpsgCodes.NSJTSK)
        {
            var x = posMapPoint.Y * -1;
            var y = posMapPoint.X * -1;
            posMapPoint = new MapPoint(x, y, _mapPlugin?.GetSpatialReference());
        }

        if (direction.DBEpsgCode == EpsgCodes.WGS84)
        {
            var result = CoordinateConverter.Convert(new[] { posMapPoint.X, posMapPoint.Y },
                CoordinateConverter.EPSGCodes.S_JTSK05_Modified_krovak,
                CoordinateConverter.EPSGCodes.WGS1984);
            posMapPoint = new MapPoint(result[0], result[1], _mapPlugin?.GetSpatialReference());
        }

        // Stored on the direction with a dot as the decimal separator whatever the culture, so
        // "12,5" becomes "12.5".
        direction.XString = posMapPoint.X.ToString().Replace(',', '.');
        direction.YString = posMapPoint.Y.ToString().Replace(',', '.');

        List<MapPoint> results;
        // Without a ShapeAttribute the nearest points are picked in memory from a full download;
        // otherwise DirectionDbLoader is asked for them.
        if (string.IsNullOrWhiteSpace(direction.ShapeAttribute))
        {
            //ina metoda spojeni s nearest
            results = await GetNearestedFromAllTarget(direction, posMapPoint);
        }
        else
        {
            results = await DirectionDbLoader.GetValuesAsync(direction);
        }

        if (results != null)
        {
            List<MapPoint> adjustedResults = new List<MapPoint>();
            results.ForEach(mapPoint =>
            {
                CoordinateNormalizer.ConvertToSjtsk(mapPoint.X, mapPoint.Y, out var x, out var y);
                adjustedResults.Add(new MapPoint(x, y, _mapPlugin?.GetSpatialReference()));
            });

            if (closestFacilitiesPosition != null)
            {
                IEnumerable<Graphic> lst = adjustedResults
                    .Select(result => new { result, graphic = new Graphic(result) })
                    .Select(a => a.graphic);
                CreateClosestFacilities(direction, closestFacilitiesPosition, lst.ToArray());
            }
            else
            {
                // TextList is cleared and not refilled here, so these arrows show only the
                // distance.
                direction.TargetList.Clear();
                direction.TextList.Clear();
                direction.TargetList.AddRange(adjustedResults);
                ShowArrows(direction);
            }
        }
    }

    /// <summary>
    /// Downloads all targets once when the cache is empty, stores each target's distance to the
    /// point, keeps those closer than MaxDistance * DistanceFactor (MaxDistance 5 keeps distances
    /// below 5000), and returns the nearest MaxCount.
    /// </summary>
    private async Task<List<MapPoint>> GetNearestedFromAllTarget(Direction direction, MapPoint point)
    {
        if (direction.AllTargetList.Count < 1)
        {
            await direction.DownloadAllFromDb();
        }

        direction.AllTargetList.ForEach(pointDistance =>
        {
            pointDistance.Distance = GetDistance(pointDistance.Point, point);
        });

        return direction.AllTargetList
            .Where(pd => pd.Distance < direction.MaxDistance * DistanceFactor)
            .OrderBy(pd => pd.Distance)
            .Take(direction.MaxCount)
            .Select(pd => pd.Point)
            .ToList();
    }

    /// <summary>
    /// Rebuilds every arrow of a direction: the origin is the screen centre for Center or the
    /// cursor for Cursor, and each target gets an arrow labelled with its optional text and its map
    /// distance. Targets outside the extent are clipped to an extreme point and flagged.
    /// </summary>
    private void ShowArrows(Direction direction)
    {
        if (direction == null || _mapPlugin == null)
        {
            return;
        }

        direction.ArrowList.ForEach(p => { p.Remove(); });
        direction.ArrowList.Clear();

        if (!direction.Center && !direction.Cursor)
        {
            return;
        }

        Point firstPoint = direction.Center
            ? new Point(_mapWidth / 2, _mapHeight / 2)
            : _mapPlugin.MapView.LocationToScreen(_lastPosition);

        direction.TargetList.ForEach(p =>
        {
            bool flag = false;
            // The screen origin is converted back to map coordinates so the distance label is
            // measured in map units.
            MapPoint posMapPoint = _mapPlugin.MapView.ScreenToLocation(firstPoint);

            //kontrola, jestli bod lezi v aktualnim extentu - pokud ne, nelze najit extreme point

            Point secondPoint;

            Vector vect = new Vector(p.X - posMapPoint.X, p.Y - posMapPoint.Y);
            var circuitLength = vect.Length;
            // Labels below 1000 are truncated meters, so 850.7 gives "850 m"; above 1000 they
            // switch to kilometres, so 2345 gives 2.35 km.
            string circuitLengthString = ((int)circuitLength) + " m";
            if (circuitLength > 1000)
            {
                circuitLengthString = Math.Round((circuitLength / 1000), 2) + " km";
            }

            // A target inside the last extent is drawn to its own screen position; otherwise
            // ExtremePointUtils supplies the end point and the arrow is flagged.
            if (GeometryEngine.Intersects(_lastExtent, p.Extent))
            {
                secondPoint = _mapPlugin.MapView.LocationToScreen(p);
            }
            else
            {
                flag = true;
                MapPoint extremePoint = ExtremePointUtils.GetExtremePoint(_mapPlugin, posMapPoint, p);
                secondPoint = _mapPlugin.MapView.LocationToScreen(extremePoint);
                if (secondPoint.Y - _mapHeight < 10)
                {
                    secondPoint.Y -= 15;
                }
            }

            //pridavam popis k orientacni sipce na konci
            var textItemSap =
                direction.TextList.Count == direction.TargetList.Count
                    ? direction.TextList[direction.TargetList.IndexOf(p)]
                    : string.Empty;
            string text = string.IsNullOrWhiteSpace(textItemSap) ? string.Empty : textItemSap + " | ";
            text += circuitLengthString;

            direction.ArrowList.Add(new ScreenArrow(firstPoint.X, secondPoint.X, firstPoint.Y, secondPoint.Y,
                text, direction.LineColor, direction.FontColor, direction.BackgroundFontColor,
                direction.LineThickness, direction.FontSize,
                _parentGrid, flag));
        });
    }

    #endregion

    #region API

    /// <summary>
    /// true turns on Center, false turns on Cursor, and null turns off Center, Cursor and
    /// ClosestFacilities; setting one mode leaves the other flag as it was.
    /// </summary>
    public void SetUsedDictionary(string uuid, bool? isCenterScreen)
    {
        Direction direction = _properties?.Directions.FirstOrDefault(d => d.Uuid == uuid);
        if (direction != null)
        {
            if (isCenterScreen != null)
            {
                if (isCenterScreen.Value)
                {
                    direction.Center = true;
                }
                else
                {
                    direction.Cursor = true;
                }
            }
            else
            {
                direction.Center = false;
                direction.Cursor = false;
                direction.ClosestFacilities = false;
            }
        }
    }

    /// <summary>
    /// Each flag assignment raises the direction's PropertyChanged, so arrows are removed or
    /// reloaded through DirectionInfoPlugin_PropertyChanged.
    /// </summary>
    public void DisableAllDirections(bool isCenter = true, bool isCursor = true, bool isClosestFacilities = false)
    {
        _properties?.Directions.ForEach(d =>
        {
            if (isCenter)
            {
                d.Center = false;
            }

            if (isCursor)
            {
                d.Cursor = false;
            }

            if (isClosestFacilities)
            {
                d.ClosestFacilities = false;
            }
        });
    }

    public string GetDirectionNameByUuid(string uuid)
    {
        // Returns null when no direction has the given Uuid or the properties are missing.
        return _properties?.Directions?.FirstOrDefault(d => d.Uuid == uuid)?.DisplayName;
    }

    /// <summary>
    /// Maps each Uuid to true for Center, false for Cursor and null for neither; when both are set
    /// Cursor wins. A duplicate Uuid makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<string, bool?> GetUsedDirections()
    {
        Dictionary<string, bool?> usedDirections = new Dictionary<string, bool?>();

        _properties?.Directions.ForEach(d =>
        {
            bool? value = null;

            if (d.Center)
            {
                value = true;
            }

            if (d.Cursor)
            {
                value = false;
            }

            usedDirections.Add(d.Uuid, value);
        });

        return usedDirections;
    }

    #endregion
}

/*
 * Drives interactive routing on the map: menu commands and mouse events place or drag stops
 * through the map visualizer, and each change re-solves a route against the configured routing
 * service. OnImportsSatisfied must run first, since it resolves every collaborator from the
 * service provider, wires menu items and map mouse events, and creates the default RouteParameters
 * used by later solves. A solve builds ArcGIS route parameters from the visualizer's stops and the
 * vehicle settings, then either publishes the result through the public routing interface and
 * draws it, or publishes only the stops on failure. Busy brackets each solve, gates the commands
 * and is mirrored to the public routing interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.NetworkAnalysis;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.EsriUtils.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.RoutingPlugin.Graphics;
using WELNEVEL.RoutingPlugin.Model;
using WELNEVEL.RoutingPlugin.MenuItems;
using WELNEVEL.RoutingPlugin.MenuItems.MapContexMenuItems;
using WELNEVEL.RoutingPlugin.MenuItems.ZoomRibbonGroup;

namespace WELNEVEL.RoutingPlugin;

public class RoutingViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private readonly ILogger<RoutingViewModel> _logger;
    private readonly SpatialReference _spatialReference = SpatialReference.Create(5514);
    private readonly IServiceProvider _serviceProvider;
    private ICommand _addStopCmd;
    private bool _busy;
    private ICommand _cancelRouteCmd;
    private IControlManager _controlManager;
    private ClosestFacilityViewModel _closestFacilityViewModel;
    /// <summary>
    /// Map position of the last mouse-down; AddStop(StopType) places stops here and
    /// ExecuteStopSearch passes it to the spatial search, so it stays null until the first click.
    /// </summary>
    private MapPoint _currentPosition;
    private bool _isRouteVisible;
    private IMapPlugin _mapPlugin;
    private RoutingMapVisualizer _mapVisualizer;
    private RouteMaptip _routeMaptip = new RouteMaptip();
    private RoutingPluginProperties _properties;
    private IRouting _publicRouting;
    private ICommand _removeRouteCmd;
    private string _routeLength;
    private string _routeTime;
    /// <summary>
    /// Replaced before each solve, with the previous source cancelled first; CancelRoute cancels
    /// the current one.
    /// </summary>
    private CancellationTokenSource _tokenSource;
    private ICommand _zoomToRouteCmd;
    private ISpatial _spatialInfo;
    /// <summary>
    /// Created lazily once; it can run only when the parameter is a StopType and no solve is in
    /// progress, so the menu items wired in InitializeControls disable while Busy.
    /// </summary>
    public ICommand AddStopCmd => _addStopCmd ??= new RelayCommand(async o => await AddStop((StopType)o), o => o is StopType && !Busy);

    public bool Busy
    {
        get => _busy;
        set
        {
            _busy = value;
            PropertyChanged.Raise(() => Busy);
        }
    }

    /// <summary>
    /// Enabled only while Busy, so it is available just during a solve.
    /// </summary>
    public ICommand CancelRouteCmd => _cancelRouteCmd ??= new RelayCommand(_ => CancelRoute(), _ => Busy);

    public Graphic DraggedStop { get; set; }

    public bool IsRouteVisible
    {
        get => _isRouteVisible;
        set
        {
            _isRouteVisible = value;
            PropertyChanged.Raise(() => IsRouteVisible);
        }
    }

    public ICommand RemoveRouteCmd => _removeRouteCmd ??= new RelayCommand(o => RemoveRoute());

    public string RouteLength
    {
        get => _routeLength;
        set
        {
            _routeLength = value;
            PropertyChanged.Raise(() => RouteLength);
        }
    }

    public MyRouteParameters RouteParameters { get; set; }

    public string RouteTime
    {
        get => _routeTime;
        set
        {
            _routeTime = value;
            PropertyChanged.Raise(() => RouteTime);
        }
    }

    /// <summary>
    /// Enabled only after a solve has produced a visible route.
    /// </summary>
    public ICommand ZoomToRouteCmd => _zoomToRouteCmd ?? (_zoomToRouteCmd = new RelayCommand(o => ZoomToRoute(), o => IsRouteVisible));

    public RoutingViewModel(IServiceProvider serviceProvider, ILogger<RoutingViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public event RemovedRouteHandler RemovedRoute;

    /// <summary>
    /// Resolves collaborators with GetService, so any of them may be null, and most later uses
    /// guard with null-conditional calls. Controls are wired before map events are attached, and
    /// the Busy mirror handler is subscribed last, so Busy changes before this point are not
    /// forwarded.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _properties = _serviceProvider.GetService<RoutingPluginProperties>();
        _mapVisualizer = _serviceProvider.GetService<RoutingMapVisualizer>();
        _controlManager = _serviceProvider.GetService<IControlManager>();
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _publicRouting = _serviceProvider.GetService<IRouting>();
        _closestFacilityViewModel = _serviceProvider.GetService<ClosestFacilityViewModel>();
        _spatialInfo = _serviceProvider.GetService<ISpatial>();

        InitializeControls();

        if (_mapPlugin != null) {
            _mapPlugin.MapMouseDown += MapMouseDown;
            _mapPlugin.MapPreviewMouseMove += MapPreviewMouseMove;
            _mapPlugin.MapMouseUp += MapMouseUp;
        }

        // Default impedance prefers the configured time attribute, then the length attribute, then
        // the literal "time"; vehicle sizes of 0 mean RunRoute adds no restriction for them.
        var routeParams = new MyRouteParameters {
            HeightVehicle = 0.0, IsOneway = false, ImpedanceAttribute = _properties?.ImpedanceAttributeTime ?? _properties?.ImpedanceAttributeLength ?? "time", 
            ReturnDirections = false, WeightVehicle = 0.0, WidthVehicle = 0.0
        };
        RouteParameters = routeParams;
        PropertyChanged += OnPropertyChanged;
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Keeps the public routing interface's busy flag in step with this view model.
        if (e.PropertyName == nameof(Busy)) _publicRouting.IsBusy = Busy;
    }

    private void CancelRoute()
    {
        // Cancels the current token source and clears Busy at once, which re-enables AddStopCmd
        // and disables CancelRouteCmd.
        _tokenSource?.Cancel();
        Busy = false;
    }

    private void InitializeControls()
    {
        var routeMenuItem = _controlManager?.GetMenuControl(typeof(RouteMenuItem)) as RouteMenuItem;
        // Menu visibility follows IsRouteEnabled one way, and each stop item shares AddStopCmd
        // with a different StopType parameter, which AddStop uses to choose the stop kind.
        if (routeMenuItem != null) {
            (routeMenuItem.Control as MenuItem)?.SetBinding(Control.VisibilityProperty,
                new Binding(nameof(_properties.IsRouteEnabled)) {
                    Source = _properties,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.OneWay,
                    Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter()
                });
            routeMenuItem.StartRouteMenuItem.Command = AddStopCmd;
            routeMenuItem.StartRouteMenuItem.CommandParameter = StopType.StartStop;
            routeMenuItem.EndRouteMenuItem.Command = AddStopCmd;
            routeMenuItem.EndRouteMenuItem.CommandParameter = StopType.EndStop;
            routeMenuItem.MidRouteMenuItem.Command = AddStopCmd;
            routeMenuItem.MidRouteMenuItem.CommandParameter = StopType.MidStop;
            routeMenuItem.CancelRouteMenuItem.Command = CancelRouteCmd;
            routeMenuItem.RemoveRouteMenuItem.Command = RemoveRouteCmd;
        }

        if (_controlManager?.GetMenuControl(typeof(ZoomToRouteButton)).Control is RadRibbonButton zoomToRouteButton) {
            zoomToRouteButton.Command = ZoomToRouteCmd;
        }
    }

    private async void MapMouseDown(MapPoint mapPoint, Point position, MouseButtonEventArgs e)
    {
        // Stored for every button, including right clicks, so a stop added from the context menu
        // lands where the menu was opened.
        _currentPosition = mapPoint.MakeCopy();
        // Pokud je stisknuto levé tlačítko myši a kurzor aktuálně najede na zastávku, tak ji lze dragnout
        if (e.ChangedButton == MouseButton.Left) {
            // Hit test covers only the stops overlay, with a tolerance of 10 around the cursor,
            // and returns at most one graphic.
            const double tolerance = 10;
            const int maxResults = 1;
            const bool returnPopupsOnly = false;
            try {
                var mapView = _mapPlugin?.MapView;
                var screenPoint = e.GetPosition(mapView);
                IdentifyGraphicsOverlayResult identifyLayerResults = await mapView.IdentifyGraphicsOverlayAsync(_mapVisualizer.StopsOverlay, screenPoint, tolerance, returnPopupsOnly, maxResults);
                if (identifyLayerResults.Graphics.Count > 0) {
                    DraggedStop = identifyLayerResults.Graphics.First();
                    // Disabling pan makes the following mouse moves drag the stop instead of the
                    // map; MapMouseUp re-enables it.
                    _mapPlugin?.SetIsPanEnabled(false);
                }
            }
            catch (Exception exception) {
                _logger.LogError(exception, "Error selecting stop");
            }
        }
    }

    private async void MapMouseUp(MapPoint position, MouseButtonEventArgs e)
    {
        // Only a drag started in MapMouseDown has work to do here.
        if (DraggedStop == null) return;

        // The stop kind is read from the graphic's ROUTE_TYPE attribute; DraggedStop is cleared
        // before the awaits so further moves no longer reposition it.
        var routeType = DraggedStop.Attributes["ROUTE_TYPE"]?.ToString();
        DraggedStop = null;
        _mapPlugin?.SetIsPanEnabled(true);
        _mapVisualizer?.ClearRoute();
        // Start, mid and end stops trigger the search and a fresh solve with the stored impedance;
        // a NearestStop graphic instead re-runs the closest facility view at the release position,
        // and any other value only clears the route.
        switch (routeType) {
            case nameof(StopType.StartStop):
            case nameof(StopType.MidStop):
            case nameof(StopType.EndStop):
                ExecuteStopSearch(routeType);
                await RunRoute(RouteParameters.ImpedanceAttribute);
                break;
            case "NearestStop":
                // je potreba znovu zavolat closestFacility
                await _closestFacilityViewModel.ReRun(position);
                break;
        }
    }

    private void MapPreviewMouseMove(MapPoint position, MouseEventArgs e)
    {
        // Moves the grabbed graphic with the cursor on each move; the route is redrawn only on
        // mouse-up.
        if (DraggedStop != null) DraggedStop.Geometry = position.MakeCopy();
    }

    private void OnNewRoute(List<Point> mapStops, List<Point> routeVertexes, double totalLength, double totalTime, Polyline lastRouteRouteGeometry = null, MapPoint lastPoint = null  , List<Dictionary<string, object>> routeDirections = null)
    {
        _publicRouting.InvokeNewRouting(mapStops, routeVertexes, totalLength, totalTime, lastRouteRouteGeometry, lastPoint, routeDirections);
    }

    /// <summary>
    /// Publishes the current stops with no vertexes and zero length and time, so listeners see that
    /// no route was found.
    /// </summary>
    private void RouteTaskFailed()
    {
        Busy = false;
        var mapStops = new List<Point>();
        _mapVisualizer?.GetStops().ForEach(stops => mapStops.Add(new Point {X = (float)stops.X, Y = (float)stops.Y}));
        OnNewRoute(mapStops, null, 0, 0);

        Busy = false;
        _logger.LogWarning("Nepovedlo se nalezt trasu.");

    }

    private void RouteTaskSolveCompleted(RouteResult routeResult)
    {
        // Only the first route, and below only the first part of its geometry, is used.
        var route = routeResult.Routes[0];
        var totalTime = route.TotalTime.TotalMinutes;
        var totalLength = route.TotalLength;

        //naplneni bodu, kterymi se uvodi trasa
        var mapStops = new List<Point>();
        // Stops and vertexes are narrowed to float Points for the public routing event; null
        // vertexes are skipped.
        _mapVisualizer?.GetStops().ForEach(stops => mapStops.Add(new Point {X = (float)stops.X, Y = (float)stops.Y}));

        //vrcholy trasy
        var routeVertexes = new List<Point>();
        var routePoints = route.RouteGeometry.Parts[0].Points;
        routePoints?.ForEach(point =>
        {
            if (point != null)
                routeVertexes.Add(new Point { X = (float)point.X, Y = (float)point.Y });
        });

        // Minutes round to whole numbers and length is divided by 1000 with one decimal, so 12.6
        // and 12345 give "13 minut" and "12.3 km" (separator per current culture); NaN shows as
        // "-".
        RouteTime = double.IsNaN(totalTime) ? "-" : totalTime.ToString("#0") + " minut";
        RouteLength = double.IsNaN(totalLength) ? "-" : (totalLength / 1000).ToString("#0.0") + " km";

        // Each maneuver becomes a dictionary keyed length, time, text and ETA for the public
        // routing event.
        List<Dictionary<string, object>> routeDirections = new();
        routeResult.Routes[0]?.DirectionManeuvers?.ForEach(maneuver =>
        {
            routeDirections.Add(new Dictionary<string, object> {
                { "length", maneuver.Length }, { "time", maneuver.EstimatedArrivalTimeShift }, { "text", maneuver.DirectionText }, { "ETA", maneuver.EstimatedArrivalTime }
            });
        });

        MapPoint lastPoint = null;
        // The end stop's geometry, when it is a MapPoint, is passed as the route's last point;
        // otherwise null is passed.
        var endStop = _mapVisualizer?.GetStop(StopType.EndStop);
        if (endStop != null) lastPoint = endStop.Geometry as MapPoint; 

            OnNewRoute(mapStops, routeVertexes, totalLength, totalTime, route.RouteGeometry, lastPoint, routeDirections);
        
        // The route is drawn with the formatted time and length; Busy is cleared only after
        // drawing and the optional zoom.
        _mapVisualizer?.AddRoute(route.RouteGeometry, RouteTime, RouteLength);

        if (_properties?.AutoZoomToRoute ?? false) ZoomToRoute();

        Busy = false;
            
        // IsRouteVisible is set true only here, which enables ZoomToRouteCmd.
        if (_mapVisualizer?.HasRoute() ?? false)
            IsRouteVisible = true;
    }

    /// <summary>
    /// Solves through the visualizer's stops except the nearest stop, using the given impedance
    /// attribute. Returns silently without a URL or with fewer than two such stops; each failure
    /// path after Busy is set clears it, and a solve failure goes through RouteTaskFailed.
    /// </summary>
    private async Task RunRoute(string impedanceAttribute)
    {
        if (string.IsNullOrWhiteSpace(_properties?.RoutingServerUrl)) {
            _logger.LogDebug("- url is null or white space");
            return;
        }

        if (_mapVisualizer.StopsCountWithoutNearest < 2) return;

        // setup routeTask
        if (_mapVisualizer == null || _mapVisualizer.StopsCount <= 1) {
            _logger.LogDebug("- stops count is less than 2");
            return;
        }

        Busy = true;
        RouteTask task;
        try {
            task = await RouteTask.CreateAsync(new Uri(_properties.RoutingServerUrl));
        }
        catch (Exception exception) {
            _logger.LogError(exception, "Error creating route task");
            Busy = false;
            return;
        }

        // Old labels are cleared before the parameters are built, so a failure below leaves them
        // empty.
        RouteLength = string.Empty;
        RouteTime = string.Empty;

        RouteParameters parameters = null;
        try {
            parameters = await task.CreateDefaultParametersAsync();
        }
        catch (Exception exception) {
            _logger.LogError(exception, "Error creating route parameters");
            Busy = false;
            return;
        }

        // stops setup
        parameters.ReturnStops = true;
        parameters.ReturnDirections = RouteParameters.ReturnDirections;
        // Stops are returned in the result, and the nearest stop from the closest facility search
        // is left out of the solve.
        var routeStopPoints = _mapVisualizer.GetStopsWithoutNearest().Select(x => new Stop(x));
        parameters.SetStops(routeStopPoints);
        parameters.DirectionsDistanceUnits = Esri.ArcGISRuntime.UnitSystem.Metric;
        parameters.DirectionsLanguage = "cs-CZ";
        // Output is returned in this view model's fixed spatial reference.
        parameters.OutputSpatialReference = _spatialReference;
        parameters.StartTime = DateTimeOffset.Now;

        //vehicle setup
        var attributeParameters = new List<AttributeParameterValue>();
        var restrictions = new List<string>();
        // Each vehicle dimension adds its restriction and parameter value only when positive, so 0
        // leaves that restriction off; values are formatted with the current culture by ToString.
        if (RouteParameters.WidthVehicle > 0) {
            attributeParameters.Add(new AttributeParameterValue {
                AttributeName = "RestrictionSir", ParameterName = "ŠířkaVozidla",
                ParameterValue = RouteParameters.WidthVehicle.ToString()
            });
            restrictions.Add("RestrictionSir");
        }

        if (RouteParameters.HeightVehicle > 0) {
            attributeParameters.Add(new AttributeParameterValue {
                AttributeName = "RestrictionVys", ParameterName = "VýškaVozidla",
                ParameterValue = RouteParameters.HeightVehicle.ToString()
            });
            restrictions.Add("RestrictionVys");
        }

        if (RouteParameters.WeightVehicle > 0) {
            attributeParameters.Add(new AttributeParameterValue {
                AttributeName = "RestrictionZat", ParameterName = "HmotnostVozidla",
                ParameterValue = RouteParameters.WeightVehicle.ToString()
            });
            restrictions.Add("RestrictionZat");
        }

        // One-way is added as a restriction with no parameter value.
        if (RouteParameters.IsOneway) {
            restrictions.Add("Oneway");
        }


        // Impedance, restrictions and parameters are applied only through the service's default
        // travel mode; without one these settings are not sent.
        if (parameters.TravelMode != null) {
            parameters.TravelMode.ImpedanceAttributeName = impedanceAttribute;
            foreach (var restriction in restrictions) {
                parameters.TravelMode.RestrictionAttributeNames.Add(restriction);
            }

            foreach (var attributeParameter in attributeParameters) {
                parameters.TravelMode.AttributeParameterValues.Add(attributeParameter);
            }
        }


        if (_mapVisualizer.StopsCountWithoutNearest > 1) {
            Busy = true;
            // Any previous token source is cancelled and replaced; CancelRoute cancels this one.
            _tokenSource?.Cancel();
            _tokenSource = new CancellationTokenSource();

            try {
                RouteTaskSolveCompleted(await task.SolveRouteAsync(parameters));
            }
            catch (Exception exception) {
                _logger.LogError(exception, "Error solving route");
                RouteTaskFailed();
            }
        }

    }

    private void ZoomToRoute()
    {
        _mapVisualizer?.ZoomToRoute();
    }

    public async Task AddStop(StopType type)
    {
        // Does nothing until a mouse-down has recorded a position.
        if (_currentPosition == null) return;

        _mapVisualizer?.AddStop(new MapStop {StopType = type, X = _currentPosition.X, Y = _currentPosition.Y});
        // The stop is added, the spatial search is fed for start or end, then RunRoute solves only
        // when at least two stops exist.
        ExecuteStopSearch(type.ToString());
        await RunRoute(RouteParameters.ImpedanceAttribute);
    }

    private void ExecuteStopSearch(string type)
    {
        // A start stop passes the position as the first argument, an end stop as the second; mid
        // stops start no search.
        if (type == nameof(StopType.StartStop)) _spatialInfo.UseCoordToSearch(_currentPosition);
        if (type == nameof(StopType.EndStop)) _spatialInfo.UseCoordToSearch(null, _currentPosition);
    }

    /// <summary>
    /// Adds or updates the stop of the given kind at the point, solving only when isRun is true, so
    /// several stops can be set before one solve.
    /// </summary>
    public async Task AddStop(MapPoint point, StopType startStop, bool isRun)
    {
        _mapVisualizer.AddOrUpdate(startStop, point);
        if (isRun) await RunRoute(RouteParameters.ImpedanceAttribute);
    }

    /// <summary>
    /// Draws a given route without solving: clears everything, places start and end, and builds the
    /// line from stopPoints. Time is in seconds, so 125 shows as "2 minut"; length is divided by
    /// 1000.
    /// </summary>
    public void DrawRoute(MapPoint point, MapPoint point2, List<MapPoint> stopPoints, double routeLength, int routeTimeSec) {
            RemoveRoute();
            _mapVisualizer?.AddStop(new MapStop { StopType = StopType.StartStop, X = point.X, Y = point.Y });
            _mapVisualizer?.AddStop(new MapStop { StopType = StopType.EndStop, X = point2.X, Y = point2.Y });

            //na konec vlozime cas a delku trasy
            RouteTime = (routeTimeSec / 60.0).ToString("#0") + " minut";
            RouteLength = (routeLength / 1000).ToString("#0.0") + " km";

            _mapVisualizer?.AddRoute(new Polyline(stopPoints), RouteTime, RouteLength);
        }

        /// <summary>
        /// Clears stops and route, then raises RemovedRoute; RouteLength, RouteTime and
        /// IsRouteVisible keep their values.
        /// </summary>
        public void RemoveRoute()
        {
            _mapVisualizer?.ClearAllStops();
            _mapVisualizer?.ClearRoute();
            RemovedRoute?.Invoke();
        }

        /// <summary>
        /// Replaces all stops with start, end and the given mid stops in that order, then solves
        /// with the passed impedance rather than the one in RouteParameters.
        /// </summary>
        public async Task RunRoute(MapPoint point, MapPoint point2, IEnumerable<System.Windows.Point> stopPoints, string impedanceAttribute) {
            RemoveRoute();
            _mapVisualizer?.AddStop(new MapStop { StopType = StopType.StartStop, X = point.X, Y = point.Y });
            _mapVisualizer?.AddStop(new MapStop { StopType = StopType.EndStop, X = point2.X, Y = point2.Y });
            
            foreach (var stopPoint in stopPoints)
                _mapVisualizer?.AddStop(new MapStop { StopType = StopType.MidStop, X = stopPoint.X, Y = stopPoint.Y });
            
            await RunRoute(impedanceAttribute);
        }

    public void RemoveStop(StopType endStop)
    {
        _mapVisualizer?.RemoveStop(endStop);
    }

    /// <summary>
    /// Only records the settings, which take effect on the next solve; the length attribute is used
    /// when isRouteByLength is true, otherwise the time attribute.
    /// </summary>
    public void UpdateRouteSettings(bool isRouteByLength, bool isRouteByTime, bool isOneway, double heightVehicle, double weightVehicle, double widthVehicle)
    {
        RouteParameters.ImpedanceAttribute = isRouteByLength ? _properties.ImpedanceAttributeLength : _properties.ImpedanceAttributeTime;
        RouteParameters.IsOneway = isOneway;
        RouteParameters.HeightVehicle = heightVehicle;
        RouteParameters.WeightVehicle = weightVehicle;
        RouteParameters.WidthVehicle = widthVehicle;
    }

    /// <summary>
    /// Re-solves with the current stops and the stored impedance.
    /// </summary>
    public async Task RunRoute() => await RunRoute(RouteParameters.ImpedanceAttribute);
}

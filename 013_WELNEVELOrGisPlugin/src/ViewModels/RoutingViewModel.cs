/*
 * Solves and draws street routes from the vehicles assigned to the selected incident to that
 * incident, refreshing them on a timer, and passes routing requests and results between the
 * routing service and the adapter. OnImportsSatisfied resolves every service and then calls Init,
 * which subscribes to property updates and new-route events, binds the toggle button and creates
 * the refresh timer. DisplayRoute filters vehicles and starts CreateClosestFacilities, whose
 * solved result goes to _nearestRouteTask_SolveClosestFacilityCompleted for drawing. The enabled
 * setting, the IsActiveRouteToIncident flag and the layer visibility checks are tested at each
 * stage, so switching any of them off mid-solve clears the routes instead of drawing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.NetworkAnalysis;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Symbology;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationInterfaces;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using Graphic = Esri.ArcGISRuntime.UI.Graphic;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore;
using WELNEVEL.Commons.Utils.WPF;
using Telerik.Windows.Controls;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.MenuItems;
using WELNEVEL.OrGISPlugin.MenuItems.OtherTab;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;

namespace WELNEVEL.OrGISPlugin.ViewModels {
    /// <summary>
    /// Draws routes from the vehicles assigned to the selected incident and relays street-routing
    /// requests and results between IRouting and the RALRIRO adapter.
    /// </summary>
    public class RoutingViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification {
        private readonly IServiceProvider _serviceProvider;
        private static readonly ILogger<RoutingViewModel> Logger = ApplicationLogging.CreateLogger<RoutingViewModel>();
        private IRouting _routing;
        private IRCSGisAdapter _ralriroAdapter;
        private MapVisualizer _mapVisualizer;
        /// <summary>
        /// Recreated from the routing service's URL on every solve rather than kept between calls.
        /// </summary>
        private ClosestFacilityTask _nearestRouteTask;
        private OrGISPluginProperties _properties;
        private OrModel _orModel;
        /// <summary>
        /// Starts true, so routes to the incident are active as soon as Init runs.
        /// </summary>
        private bool _isActiveRouteToIncident = true;

        /// <summary>
        /// Relies on OnImportsSatisfied having run, as both branches use the visualizer, the timer
        /// or the model. Turning the flag off stops the timer and clears the routes. Turning it on
        /// redraws at once and restarts the timer only when an incident is selected, so with no
        /// selection the timer stays stopped.
        /// </summary>
        public bool IsActiveRouteToIncident {
            get => _isActiveRouteToIncident;
            set {
                _isActiveRouteToIncident = value;
                if (!value) {
                    _closestFacilitiesTimer.Stop();
                    _mapVisualizer.ClearRoutesToIncident();
                }
                else {
                    if (_orModel.HandledSelectedIncident.Any()) {
                        DisplayRoute();
                        if (_properties.TimeRoutesToIncident > 0) {
                            _closestFacilitiesTimer.Start();
                        }
                    }
                }
                PropertyChanged.Raise(()=>IsActiveRouteToIncident);
            }
        }

        /// <summary>
        /// Null until Init creates it.
        /// </summary>
        public DispatcherTimer ClosestFacilitiesTimer {
            get {
                return _closestFacilitiesTimer;
            }
        }

        public RoutingViewModel(IServiceProvider serviceProvider) {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The order matters: the control manager and properties used here are set in
        /// OnImportsSatisfied just before this call. The timer is created after the controls are
        /// bound.
        /// </summary>
        public void Init() {
            _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
            if (_routing != null) {
                _routing.NewRoute += RoutingNewRoute;
            }
            InicializeControls(_controlManager);
            // TimeSpan(days, hours, minutes, seconds) makes the setting a count of seconds. For
            // example, 30 gives 30 s, while -5 is clamped to 0 and the timer is left stopped.
            _closestFacilitiesTimer = new DispatcherTimer() { Interval = new TimeSpan(0,0,0, Math.Max(0, _properties.TimeRoutesToIncident))};
            _closestFacilitiesTimer.Tick += _closestFacilitiesTimer_Tick;
            if (_properties.TimeRoutesToIncident > 0) {
                _closestFacilitiesTimer.Start();
            }

        }

        /// <summary>
        /// Stops before changing the interval, so a restart counts from zero with the new period. A
        /// period of 0 or less leaves the timer off.
        /// </summary>
        private void _properties_CommonPropertiesUpdated() {
            _closestFacilitiesTimer.Stop();
            _closestFacilitiesTimer.Interval = new TimeSpan(0, 0, 0, Math.Max(0, _properties.TimeRoutesToIncident));
            if (_properties.TimeRoutesToIncident > 0) {
                _closestFacilitiesTimer.Start();
            }
        }

        /// <summary>
        /// The timer is paused around DisplayRoute so the next countdown starts after this refresh.
        /// The solve itself continues asynchronously after the restart.
        /// </summary>
        private void _closestFacilitiesTimer_Tick(object sender, EventArgs eventArgs) {
            _closestFacilitiesTimer.Stop();
            DisplayRoute();
            _closestFacilitiesTimer.Start();
        }

        /// <summary>
        /// The toggle is bound two-way to IsActiveRouteToIncident, so clicking it runs that setter.
        /// Its visibility follows EnabledRoutesToIncident.
        /// </summary>
        private void InicializeControls(IControlManager controlManager) {
            var closestFacilitiesTasControl = controlManager.GetMenuControl(typeof(RoutesToIncidentToggleButton));
            var closestFacilitiesTasCr = closestFacilitiesTasControl.Control;
            closestFacilitiesTasCr.SetBinding(UIElement.VisibilityProperty, new Binding("EnabledRoutesToIncident") {
                Source = _properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter()
            });
            closestFacilitiesTasCr.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("IsActiveRouteToIncident") {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }

        /// <summary>
        /// Does nothing when no IRouting service was resolved. A null stop list is sent as an empty
        /// list.
        /// </summary>
        public async Task SetRoutingStartEnd(Point start, Point end, IEnumerable<Point> stopPoints, int type, int streetViewWidth, int streetViewHeight, bool returnDirections, string apiKey) {
            if (_routing != null) {
                var startPoint = new System.Windows.Point(start.X, start.Y);
                var endPoint = new System.Windows.Point(end.X, end.Y);
                var stopPointsCollection = new List<System.Windows.Point>();
                if (stopPoints != null) {
                    stopPoints.ForEach(p => {
                        var point = new System.Windows.Point(p.X, p.Y);
                        stopPointsCollection.Add(point);
                    });
                }
                await _routing.SetRoutingStartEndAsync(startPoint, endPoint,stopPointsCollection, type, streetViewWidth, streetViewHeight, returnDirections, apiKey);
            }
        }

        public void RemoveRouting() {
            _routing.RemoveRouting();
        }

        /// <summary>
        /// Contract points hold floats, so route coordinates are narrowed from double when
        /// forwarded to the RALRIRO adapter.
        /// </summary>
        private void RoutingNewRoute(IEnumerable<System.Windows.Point> stopPoints, IEnumerable<System.Windows.Point> routeVertexes, double routeLength, double routeTime, string url, List<Dictionary<string, object>> routeDirections) {
            // Null inputs become empty lists. Narrowing can shift large coordinates; for example,
            // 1234567.89 as a float becomes 1234567.875.
            var stopPointsCollection = new List<Point>();
            if (stopPoints != null) {
                stopPoints.ForEach(p => {
                    var point = new Point { X = (float)p.X, Y = (float)p.Y };
                    stopPointsCollection.Add(point);
                });
            }
            var vertexCollection = new List<Point>();
            if (routeVertexes != null) {
                routeVertexes.ForEach(p => {
                    var point = new Point { X = (float)p.X, Y = (float)p.Y };
                    vertexCollection.Add(point);
                });
            }

            // Length, time, URL and directions are passed through unchanged.
            _ralriroAdapter.NewRoute(stopPointsCollection, vertexCollection, routeLength, routeTime, url, routeDirections);
        }

        /// <summary>
        /// Each of the three guards clears the drawn routes instead of solving. With no incident
        /// selected, center below is null, so nothing is solved and the existing routes stay.
        /// </summary>
        public void DisplayRoute(bool isRemoveRouteFirst = false) {
            if (!_properties.EnabledRoutesToIncident) {
                _mapVisualizer.ClearRoutesToIncident();
                return;
            }
            if (!IsActiveRouteToIncident) {
                _mapVisualizer.ClearRoutesToIncident();
                return;
            }
            if (!_orModel.AllSapVisibility.IsChecked || !_orModel.VehiclesVisibility.IsChecked) {
                _mapVisualizer.ClearRoutesToIncident();
                return;
            }
            var incident = _orModel.HandledSelectedIncident.FirstOrDefault();
            // Keeps vehicles whose IncidentId equals the first selected incident's Id, excludes
            // VehicleZZS vehicles with Air set, and drops any whose geometry is not a contract
            // Point.
            var routeVehilcesPoints = _orModel.HandledVehicles.Where(vehicle => (vehicle.DynamicFeature as Vehicle)?.IncidentId == incident?.Id
                    && !(vehicle.DynamicFeature is VehicleZZS zzs && zzs.Air))
                .Select(vehicle => vehicle.DynamicFeature.Geometry as Point).ToList().Where(point => point != null)
                .Select(point => new {
                    gisPublicPoint = point,
                    mapPoint = new MapPoint(point.X, point.Y)
                })
                .Select(b => b.mapPoint);

            var center = incident?.DynamicFeature.Geometry as Point;
            if (center != null) {
                // Not awaited: DisplayRoute returns before the solve finishes.
                // CreateClosestFacilities catches its own errors.
                CreateClosestFacilities(new MapPoint(center.X, center.Y), routeVehilcesPoints.ToList(), isRemoveRouteFirst);
            }
        }

        /// <summary>
        /// Repeats the guards because it may run after the settings changed. An empty vehicle list
        /// returns without clearing, so the previous routes stay on the map.
        /// </summary>
        private async Task CreateClosestFacilities(MapPoint center, IList<MapPoint> features,
            bool isRemoveRouteFirst = false) {
            if (!_properties.EnabledRoutesToIncident) {
                _mapVisualizer.ClearRoutesToIncident();
                return;
            }
            if (!IsActiveRouteToIncident) {
                _mapVisualizer.ClearRoutesToIncident();
                return;
            }
            if (!features.Any()) {
                return;
            }
            try {
                _nearestRouteTask = await ClosestFacilityTask.CreateAsync(new Uri(_routing.ClosestFacilitiesUrl));
                // Clearing happens after the task is created but before solving, so old routes
                // vanish for the length of the solve.
                if (isRemoveRouteFirst) {
                    _mapVisualizer.ClearRoutesToIncident();
                }
                var parameters = await _nearestRouteTask.CreateDefaultParametersAsync();
                // One incident and one facility per vehicle. Setting the target count to the
                // vehicle count lets every vehicle get a route, subject to the impedance cutoff of
                // 100. FacilityToIncident makes each route run from the vehicle to the incident.
                parameters.SetIncidents(new []{new Incident(center)});
                parameters.SetFacilities(features.Select(x => new Facility(x)));
                parameters.ReturnRoutes = true;
                parameters.ReturnPointBarriers = false;
                parameters.ReturnPolylineBarriers = false;
                parameters.ReturnPolygonBarriers = false;
                parameters.ReturnDirections = false;
                parameters.DefaultImpedanceCutoff = 100;
                parameters.DefaultTargetFacilityCount = features.Count;
                parameters.TravelDirection = TravelDirection.FacilityToIncident;
                parameters.OutputSpatialReference = SpatialReference.Create(102067);
                // Any exception from creating the task, building the parameters or solving clears
                // the routes before it is logged.
                _nearestRouteTask_SolveClosestFacilityCompleted(await _nearestRouteTask.SolveClosestFacilityAsync(parameters));
            }
            catch(Exception ex) {
                _nearestRouteTask_Failed();
                Logger.LogError(ex, ex.Message);
            }
        }

        /// <summary>
        /// Numbers up to 60 print as minutes; larger ones are split into hours and minutes. For
        /// example, 45 gives "45 min", 60 gives "60 min", and 135 gives "2 h 15 min". Non-numeric
        /// values are returned as their text, and null as an empty string.
        /// </summary>
        private static string GetTime(object objectTime) {
            if (objectTime == null) {
                return string.Empty;
            }
            if (!double.TryParse(objectTime.ToString(), out var time)) {
                return objectTime.ToString();
            }
            return !(time > 60) ? $"{Math.Round(time)} min" : $"{Math.Floor(time / 60)} h {Math.Round(time % 60)} min";
        }

        /// <summary>
        /// Values up to 1000 print in metres and larger ones in kilometres to two decimals. For
        /// example, 850 gives "850 m" and 2500 gives "2.5 Km".
        /// </summary>
        private static string GetLength(object objectLength) {
            if (objectLength == null) {
                return string.Empty;
            }
            if (!double.TryParse(objectLength.ToString(), out var length)) {
                return objectLength.ToString();
            }
            return !(length > 1000) ? $"{Math.Round(length, 0)} m" : $"{Math.Round(length / 1000, 2)} Km";
        }

        private void _nearestRouteTask_Failed() {
            _mapVisualizer.ClearRoutesToIncident();
        }

        /// <summary>
        /// After the guards, old routes are always cleared. Nothing new is drawn if no incident is
        /// selected, if no handled vehicle is assigned to it, or if either layer is hidden, so the
        /// map is left empty in those cases.
        /// </summary>
        private void _nearestRouteTask_SolveClosestFacilityCompleted(ClosestFacilityResult e) {
            if (!_properties.EnabledRoutesToIncident) {
                _mapVisualizer.ClearRoutesToIncident();
                return;
            }
            if (!IsActiveRouteToIncident) {
                _mapVisualizer.ClearRoutesToIncident();
                return;
            }
            _mapVisualizer.ClearRoutesToIncident();
            if (_orModel.HandledSelectedIncident.Any()) {
                if (_orModel.HandledVehicles.Items.All(vehicle => (vehicle.DynamicFeature as Vehicle)?.IncidentId != _orModel.HandledSelectedIncident.FirstOrDefault()?.Id)) {
                    return;
                }
            }
            else {
                return;
            }
            if (!_orModel.AllSapVisibility.IsChecked || !_orModel.VehiclesVisibility.IsChecked) {
                return;
            }
            // Incident index 0 is the only incident added, and its facility indexes come back
            // ranked.
            var containerIndexes = e.GetRankedFacilityIndexes(0);
            foreach (var containerIndex in containerIndexes) {
                var route = e.GetRoute(containerIndex, 0);
                var graphic = new Graphic() {
                    Symbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, _routing.RouteColor, _routing.ClosestFacilitiesWidth),
                    Geometry = route.RouteGeometry,
                };
                // The Length and Time attributes carry the formatted strings from GetLength and
                // GetTime.
                graphic.Attributes.Add("Length", GetLength(route.TotalLength));
                graphic.Attributes.Add("Time", GetTime(route.TotalTime));
                _mapVisualizer.ShowRouteToIncident(graphic);
            }
        }

        private ICommand _setInfoCmd;

        public ICommand SetInfoCmd {
            get {
                // Built once and reused. Any Geometry can execute it, but only a MapPoint reaches
                // street view and panorama; any other geometry passes null to both.
                return _setInfoCmd ?? (_setInfoCmd = new RelayCommand((param) => {
                    _streetView?.Invoke(param as MapPoint);
                    _panorama?.Invoke(param as MapPoint);
                }, (o) => o is Esri.ArcGISRuntime.Geometry.Geometry));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private IInfoLayers _infoLayers;
        private IControlManager _controlManager;
        private IStreetView _streetView;
        private IPanorama _panorama;
        private DispatcherTimer _closestFacilitiesTimer;

        /// <summary>
        /// GetService returns null for unregistered services, which is why _routing is null-checked
        /// in Init and SetRoutingStartEnd. Init must stay last because it uses the services set
        /// above.
        /// </summary>
        public void OnImportsSatisfied() {
            _routing = _serviceProvider.GetService<IRouting>();
            _ralriroAdapter = _serviceProvider.GetService<IRCSGisAdapter>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            _properties = _serviceProvider.GetService<OrGISPluginProperties>();
            _orModel = _serviceProvider.GetService<OrModel>();
            _infoLayers = _serviceProvider.GetService<IInfoLayers>();
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _streetView = _serviceProvider.GetService<IStreetView>();
            _panorama = _serviceProvider.GetService<IPanorama>();
            Init();
        }
    }
}

/*
 * Exposes routing and closest-facility features to other plugins by forwarding each call to
 * RoutingViewModel or ClosestFacilityViewModel. Both view models, the street view service and
 * RoutingPluginProperties are resolved in OnImportsSatisfied. That call must come first: the
 * routing and property members dereference their fields without checks, while FindNearest does
 * nothing until then. Events from the view models are re-raised here. SetRoutingStartEndAsync
 * stores a street view key, which InvokeNewRouting consumes once when it builds the URL passed to
 * NewRoute.
 */
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.Utils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.RoutingPlugin.Model;
using WinForms = System.Drawing;

namespace WELNEVEL.RoutingPlugin
{
  public class PublicRouting : IRouting, ISingletonService, INotifyPropertyChanged, IPartImportsSatisfiedNotification
  {
    private readonly IServiceProvider _serviceProvider;

    private RoutingPluginProperties _properties;
    private RoutingViewModel _routingViewModel;
    private IStreetView _streetView;
    /// <summary>
    /// Stored encrypted and decrypted only in GenerateStreetViewUrl, which then clears it, so each
    /// stored key serves one URL.
    /// </summary>
    private string _streetViewApiKey;
    private int _streetViewHeight;
    private int _streetViewWidth;

    private bool _isBusy;
    private ClosestFacilityViewModel _closestFacilityViewModel;

    public PublicRouting(IServiceProvider serviceProvider)
    {
      _serviceProvider = serviceProvider;
    }

    public void CancelRoute()
    {
      // The command takes no parameter, so null is passed.
      _routingViewModel.CancelRouteCmd.Execute(null);
    }

    public string ClosestFacilitiesLengthAttribtue => _properties.NearestLengthAttribute;

    public int ClosestFacilitiesMaxCount
    {
      get { return _properties.NearestMaxCount; }
    }

    public string ClosestFacilitiesTimeAttribute => _properties.NearestTimeAttribute;

    public string ClosestFacilitiesUrl
    {
      get { return _properties.NearestUrl; }
    }

    public double ClosestFacilitiesWidth => _properties.ClosestFacilitiesWidth;

    public void DrawRouteStartEnd(Point startPoint, Point endPoint, List<Point> stopPointsCollection, double routeLength,
      int routeTimeSec)
    {
      // Coordinates are copied as they are into EsriConstants.SpatialReferenceSjtsk with no
      // projection, so callers must already supply values in that system.
      var start = new MapPoint(startPoint.X, startPoint.Y, EsriConstants.SpatialReferenceSjtsk);
      var end = new MapPoint(endPoint.X, endPoint.Y, EsriConstants.SpatialReferenceSjtsk);
      var stopPoints = stopPointsCollection
        .Select(x => new MapPoint(x.X, x.Y, EsriConstants.SpatialReferenceSjtsk))
        .ToList();
      _routingViewModel.DrawRoute(start, end, stopPoints, routeLength, routeTimeSec);
    }

    public void FindNearest(MapPoint currentPosition, List<RouteMapPoint> points, object param)
    {
      // The null-conditional call makes this a no-op before OnImportsSatisfied. Results arrive
      // through FindNearestCompleted rather than a return value.
      _closestFacilityViewModel?.FindNearest(currentPosition, points, param);
    }

    public void FindNearest(MapPoint currentPosition, List<MapPoint> points, object param)
    {
      _closestFacilityViewModel?.FindNearest(currentPosition, points, param);
    }

    public event FindNearestCompletedHandler FindNearestCompleted;
    public event ChangedStopHandler ChangedStop;

    public void InvokeNewRouting(List<Point> mapStops,
      List<Point> routeVertexes,
      double totalLength,
      double totalTime,
      Polyline geometry,
      MapPoint lastPoint,
      List<Dictionary<string, object>> routeDirections)
    {
      // The URL is built before NewRoute is raised. It is null when geometry or lastPoint is null,
      // or when no street view service was resolved.
      string streetViewUrl = GenerateStreetViewUrl(geometry, lastPoint);
      NewRoute?.Invoke(mapStops, routeVertexes, totalLength, totalTime, streetViewUrl, routeDirections);
    }

    public bool IsBusy
    {
      get { return _isBusy; }
      set
      {
        _isBusy = value;
        PropertyChanged.Raise(() => IsBusy);
      }
    }

    public event NewRouteHandler NewRoute;
    public event RemovedRouteHandler RemovedRoute;

    public void RemoveEndStop()
    {
      // The route is removed after the stop so that no route stays drawn to a stop that no longer
      // exists.
      _routingViewModel.RemoveStop(StopType.EndStop);
      _routingViewModel.RemoveRoute();
    }

    public void RemoveRouting()
    {
      _routingViewModel.RemoveRoute();
    }

    public void RemoveStartStop()
    {
      _routingViewModel.RemoveStop(StopType.StartStop);
      _routingViewModel.RemoveRoute();
    }

    public WinForms.Color RouteColor => _properties.RouteColor.ToColor();

    public double RouteWidth => _properties.RouteWidth;

    public async Task SetRoutingEndPointAsync(MapPoint point, bool isChangedStop = false)
    {
      // Unlike the start point, the end and mid points always pass true. ChangedStop reports the
      // end point in its second argument.
      await _routingViewModel.AddStop(point, StopType.EndStop, true);
      if (isChangedStop)
      {
        ChangedStop?.Invoke(null, point);
      }
    }

    public async Task SetRoutingMidPointAsync(MapPoint point)
    {
      await _routingViewModel.AddStop(point, StopType.MidStop, true);
    }

    public async Task SetRoutingStartEndAsync(
      Point start, Point end, IEnumerable<Point> stopPoints,
      int type,
      int streetViewWidth, int streetViewHeight,
      bool returnDirections, string apiKey)
    {
      _streetViewWidth = streetViewWidth;
      _streetViewHeight = streetViewHeight;
      _streetViewApiKey = apiKey;
      var startSjtsk = new MapPoint(start.X, start.Y, EsriConstants.SpatialReferenceSjtsk);
      var endSjtsk = new MapPoint(end.X, end.Y, EsriConstants.SpatialReferenceSjtsk);

      // Only 1 selects the length attribute. Any other value, for example 0 or 2, routes by time.
      string impedanceAttribute = type == 1
        ? _properties.ImpedanceAttributeLength
        : _properties.ImpedanceAttributeTime;

      await _routingViewModel.RunRoute(startSjtsk, endSjtsk, stopPoints, impedanceAttribute);
    }

    private string GenerateStreetViewUrl(Polyline geometry, MapPoint lastPoint)
    {
      if (geometry == null || lastPoint == null)
      {
        return null;
      }

      string apiKey = CommonPropertiesManager.DecryptValue(_streetViewApiKey);
      // The third argument is always false here.
      string pathValue = _streetView?.GetStreetViewUrl(geometry, lastPoint, false, apiKey);
      // After this, the stored key stays null until SetRoutingStartEndAsync supplies a new one.
      _streetViewApiKey = null;

      return pathValue;
    }

    public async Task SetRoutingStartPointAsync(MapPoint point, bool isChangedStop = false, bool isRun = true)
    {
      // isRun is passed through, so callers can place a start stop without running the route.
      // ChangedStop reports the start point in its first argument.
      await _routingViewModel.AddStop(point, StopType.StartStop, isRun);
      if (isChangedStop)
      {
        ChangedStop?.Invoke(point, null);
      }
    }

    public async Task UpdateRouteSettingsAsync(
      bool isRouteByLength, bool isRouteByTime, bool isOneway, double heightVehicle, double weightVehicle,
      double widthVehicle)
    {
      _routingViewModel.UpdateRouteSettings(isRouteByLength, isRouteByTime, isOneway, heightVehicle, weightVehicle,
        widthVehicle);
      // RunRoute without arguments recomputes the current route with the settings just applied.
      await _routingViewModel.RunRoute();
    }
    
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnImportsSatisfied()
    {
      _routingViewModel = _serviceProvider.GetService<RoutingViewModel>();
      _closestFacilityViewModel = _serviceProvider.GetService<ClosestFacilityViewModel>();
      _streetView = _serviceProvider.GetService<IStreetView>();
      _properties = _serviceProvider.GetService<RoutingPluginProperties>();
      // Each call adds another relay handler, so calling OnImportsSatisfied twice would raise
      // FindNearestCompleted and RemovedRoute twice per event.
      _closestFacilityViewModel.FindNearestCompleted += id => FindNearestCompleted?.Invoke(id);
      _routingViewModel.RemovedRoute += () => RemovedRoute?.Invoke();
    }
  }
}

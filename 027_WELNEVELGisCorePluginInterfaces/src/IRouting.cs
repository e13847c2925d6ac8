/*
 * Routing service contract. It sets the start, mid and end stops, runs, cancels or removes a
 * route, updates vehicle and cost settings, and finds the nearest point. Results come back through
 * the NewRoute, ChangedStop, RemovedRoute and FindNearestCompleted events. Points arrive either as
 * ArcGIS MapPoint values or as System.Windows.Point values.
 */
using System;
using System.Collections.Generic;
using Esri.ArcGISRuntime.Geometry;
using System.Threading.Tasks;
using Color = System.Drawing.Color;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// Carries a finished route: stop and vertex points, total length and time, a street view URL and
  /// one attribute map per direction step.
  /// </summary>
  public delegate void NewRouteHandler(IEnumerable<System.Windows.Point> stopPoints,
    IEnumerable<System.Windows.Point> routeVertexes, double routeLength, double routeTime,
    string googleStreetUrl, List<Dictionary<string, object>> routeDirections);

  public delegate void RemovedRouteHandler();

  public interface IRouting
  {
    /// <summary>
    /// Routing service Url.
    /// </summary>
    string ClosestFacilitiesUrl { get; }
    /// <summary>
    /// Maximal count of closest facilitities visible in application map.
    /// </summary>
    int ClosestFacilitiesMaxCount { get; }
    /// <summary>
    /// Attribute of time, default time attribute.
    /// </summary>
    string ClosestFacilitiesTimeAttribute { get; }
    /// <summary>
    /// Attribute of length.
    /// </summary>
    string ClosestFacilitiesLengthAttribtue { get; }
    Task SetRoutingStartEndAsync(System.Windows.Point start, System.Windows.Point end,
      IEnumerable<System.Windows.Point> stopPoints, int type, int streetViewWidth, int streetViewHeight,
      bool returnDirections, string apiKey);

    void RemoveRouting();

    /// <summary>
    /// RouteMapPoint pairs each point with a long Id, the same type that
    /// FindNearestCompletedHandler passes; the MapPoint overload carries no per-point id.
    /// </summary>
    void FindNearest(MapPoint currentPosition, List<RouteMapPoint> points, object param);
    void FindNearest(MapPoint currentPosition, List<MapPoint> points, object param);
    event NewRouteHandler NewRoute;
    /// <summary>
    /// The optional flags default to isChangedStop false and isRun true. SetRoutingEndPointAsync
    /// has the same isChangedStop flag but no isRun.
    /// </summary>
    Task SetRoutingStartPointAsync(MapPoint point, bool isChangedStop = false, bool isRun = true);

    Task SetRoutingMidPointAsync(MapPoint point);

    Task SetRoutingEndPointAsync(MapPoint point, bool isChangedStop = false);

    Task UpdateRouteSettingsAsync(bool isRouteByLength, bool isRouteByTime, bool isOneway, double heightVehicle,
      double weightVehicle, double widthVehicle);

    void DrawRouteStartEnd(System.Windows.Point startPoint, System.Windows.Point endPoint,
      List<System.Windows.Point> stopPointsCollection, double routeLength, int routeTimeSec);

    void CancelRoute();

    bool IsBusy { get; set; }

    void RemoveStartStop();

    void RemoveEndStop();

    event ChangedStopHandler ChangedStop;

    event RemovedRouteHandler RemovedRoute;

    /// <summary>
    /// This is System.Drawing.Color through the alias above, not a WPF Media colour, so WPF brushes
    /// need a conversion.
    /// </summary>
    Color RouteColor { get; }

    double RouteWidth { get; }

    double ClosestFacilitiesWidth { get; }

    event FindNearestCompletedHandler FindNearestCompleted;

    /// <summary>
    /// Takes the route parts that NewRoute carries plus the Polyline geometry and the last point,
    /// but no street view URL.
    /// </summary>
    void InvokeNewRouting(List<System.Windows.Point> mapStops, List<System.Windows.Point> routeVertexes,
      double totalLength,
      double totalTime, Polyline geometry, MapPoint lastPoint,
      List<Dictionary<string, object>> routeDirections);
  }
}

/*
 * Finds the nearest facilities to a position with an ArcGIS closest-facility service, draws each
 * returned route through a shared map visualizer and raises FindNearestCompleted with the id of
 * each reached point. OnImportsSatisfied pulls the dependencies from the service provider and must
 * run before FindNearest, which reads the plugin properties. Each FindNearest call records its
 * arguments so ReRun can repeat it, optionally from a new position. The MapPoint overload wraps
 * plain points into RouteMapPoints numbered by list index and then delegates.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.NetworkAnalysis;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Runtime;
using System.Linq;
using System.Windows;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Routing;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.RoutingPlugin.Model;
using TelerikUtils.PredefinedDialogs;

namespace WELNEVEL.RoutingPlugin;
public class ClosestFacilityViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged, IClosestFacility
{
    private readonly ILogger<ClosestFacilityViewModel> _logger;
    private readonly IServiceProvider _serviceProvider;

    public ClosestFacilityViewModel(ILogger<ClosestFacilityViewModel> logger, IServiceProvider serviceProvider)
    {
        _logger = logger;
        _serviceProvider = serviceProvider;
    }

    private RoutingPluginProperties? _properties;
    private RoutingMapVisualizer? _mapVisualizer;
   
    private IControlManager? _controlManager;
    private IMapPlugin? _mapPlugin;
    private INotificationManager? _notificationManager;
   
    /// <summary>
    /// GetService returns null for unregistered services, so each of these fields may stay null;
    /// the visualizer and notification manager are null-checked where used.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _properties = _serviceProvider.GetService<RoutingPluginProperties>();
        _mapVisualizer = _serviceProvider.GetService<RoutingMapVisualizer>();
        _controlManager = _serviceProvider.GetService<IControlManager>();
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _notificationManager = _serviceProvider.GetService<INotificationManager>();
        
    }
    
    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// Arguments of the most recent FindNearest call, kept for ReRun.
    /// </summary>
    private LastFindNearestCall? _lastFindNearestCall;
 
    public async Task FindNearest(MapPoint? currentPosition, List<RouteMapPoint>? points, object param)
    {
        // Recorded before any validation and before param can replace the position, so ReRun
        // repeats even calls that returned early and reapplies a Graphic override.
        _lastFindNearestCall = new LastFindNearestCall(currentPosition, points, param);
        // Debug trace: the position, then each point's X,Y joined by '-'; null points or
        // coordinates give empty pieces.
        _logger.LogDebug($"+ {currentPosition?.X},{currentPosition?.Y};{string.Join("-", points?.Select(point => new { point, s = point?.MapPoint?.X + "," + point?.MapPoint?.Y }).Select(e => e.s) ?? Enumerable.Empty<string>())}_");
        // A Graphic param takes precedence: its geometry replaces currentPosition, and a non-point
        // geometry turns it into null, which ends the call right after the route is cleared.
        if (param is Graphic graphic)
        {
            currentPosition = graphic.Geometry as  MapPoint;
        }

        // The old route is cleared before any check, so an early return leaves the map without a
        // route.
        _mapVisualizer?.ClearRoute();
        if (currentPosition == null) return;
        if (points == null || !points.Any())
        {
            _logger.LogWarning("V extentu mapy se pravděpodobně nenachází žádné hledané objekty");
            // Without a notification manager, the error is shown in a message box instead.
            if (_notificationManager == null)
            {
                RadWindowHelper.ShowErrorMB("V extentu mapy se pravděpodobně nenachází žádné hledané objekty", "Nalezeni nejbližšího objektu");
            }
            else
            {
                _notificationManager.AddNotification("Nalezeni nejbližšího objektu", "V extentu mapy se pravděpodobně nenachází žádné hledané objekty", NotificationTypeEnum.Error,_properties.NearestInfoTarget);    
            }
            return;
        }
        
        // With no service URL configured, the error is reported and the call stops before any
        // network request.
        if (string.IsNullOrWhiteSpace(_properties.NearestUrl))
        {
            _logger.LogWarning("Nemáte nastavenou URL pro server na hledání nejbližších bodů");
            if (_notificationManager == null)
            {
                RadWindowHelper.ShowErrorMB("Nemáte nastavenou URL pro server na hledání nejbližších bodů", "Nalezeni nejbližšího objektu");
            }
            else
            {
                _notificationManager.AddNotification("Nalezeni nejbližšího objektu", "Nemáte nastavenou URL pro server na hledání nejbližších bodů", NotificationTypeEnum.Error,_properties.NearestInfoTarget);    
            }
            return;
        }
        
        //největší možný počet zajišťuje server - pokud by tam nastavili  větší hodnotu potom vrací chybu
        if (points.Count > _properties.NearestMaxCount)
        {
            // Only the NearestMaxCount points closest to the position are sent; e.g. 250 points
            // with a cap of 100 leave the 100 nearest.
            points = RemoveOthersPoints(currentPosition, points);
        }
        
       
        // Creating the task and its parameters happens outside the try block, so exceptions from
        // these steps reach the caller.
        var task = await ClosestFacilityTask.CreateAsync(new Uri(_properties.NearestUrl));
        var p = await task.CreateDefaultParametersAsync();

        //create the input stops for origins and destinations
        var incidents = new List<Incident>()
        {
            new Incident(currentPosition)

        };

        // A single incident, the current position, so results are read for incident index 0.
        p.SetIncidents(incidents);
        
        // Each facility carries the point id both as FacilityId (cast to int) and as Name.
        var facilities = points.Select( point => new { point, facility = new Facility(point.MapPoint) {FacilityId = (int)point.Id, Name = point.Id.ToString()}}).Select(e => e.facility);
        p.SetFacilities(facilities);
        // Only route geometry is requested; barriers and directions are not returned.
        p.ReturnRoutes = true;
        p.ReturnPointBarriers = false;
        p.ReturnPolygonBarriers = false;
        p.ReturnPolylineBarriers = false;
        p.ReturnDirections = false;

        //get valid routes to facilities
        p.DefaultImpedanceCutoff = 100;
        // Number of closest facilities solved for the incident, each giving its own route.
        p.DefaultTargetFacilityCount = _properties.TargetFacilityCount;
        // Routes are solved travelling from the incident toward each facility.
        p.TravelDirection = TravelDirection.ToFacility;

        // Result geometry comes back in WKID 5514, which the visualizer then receives.
        p.OutputSpatialReference = SpatialReference.Create(5514);

        // The start marker is drawn and ExistStartStop set before solving, so both remain even if
        // the solve fails.
        AddNearestStop(currentPosition);
        //solve and update the map
        try
        {
            ProcessResultClosestFacility(await task.SolveClosestFacilityAsync(p));
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Nepodařilo se najít nejbližší objekt");
            if (_notificationManager == null)
            {
                RadWindowHelper.ShowErrorMB("Nepodařilo se najít nejbližší objekt", "Nalezeni nejbližšího objektu");
            }
            else
            {
                _notificationManager.AddNotification("Nalezeni nejbližšího objektu", "Nepodařilo se najít nejbližší objekt", NotificationTypeEnum.Error,_properties.NearestInfoTarget);    
            }
        }
    }

    /// <summary>
    /// Walks the facilities ranked for incident 0, nearest first, adding one route per ranked
    /// facility; each route found raises FindNearestCompleted, so handlers can be called several
    /// times per search.
    /// </summary>
    private void ProcessResultClosestFacility(ClosestFacilityResult result)
    {
        foreach (var i in result.GetRankedFacilityIndexes(0))
        {
            var r = result.GetRoute(i, 0);
            if (r != null)
            {
                // The whole time in minutes, shown with no decimals. NaN from the service is
                // shown as "-".
                var times = double.IsNaN(r.TotalTime.TotalMinutes) ? "-" : r.TotalTime.TotalMinutes.ToString("#0") + " minut";
                // Length is divided by 1000 and shown with one decimal; e.g. 2345 gives 2.3 km,
                // with the current culture's separator.
                var lengths = double.IsNaN(r.TotalLength) ? "-" : (r.TotalLength / 1000).ToString("#0.0") + " km";
                _mapVisualizer?.AddRoute(r.RouteGeometry, times, lengths );
                
                // With auto-zoom on, the view zooms after every added route.
                if (_properties.AutoZoomToRoute)
                {
                    _mapVisualizer?.ZoomToRoute();
                }
                
                // Zobrazit trasu pokud je nastavena
                if (_mapVisualizer.HasRoute())
                {
                    // Only ever set to true here, after the visualizer reports a route.
                    IsRouteVisible = true;
                }
                //End: zobrazit trasu pokud je nastavena
            
                // The facility's Name holds the id of its point, which handlers look up.
                FindNearestCompleted?.Invoke(long.Parse(result.Facilities[i].Name));
            }
        }
    }

    public bool IsRouteVisible { get; set; }

    /// <summary>
    /// Ranks points by straight-line planar distance from the position and keeps the first
    /// NearestMaxCount. OrderBy is stable, so equal distances keep their input order. E.g. from
    /// (0,0), points at (3,4) and (1,1) give distances 5 and about 1.41, so (1,1) comes first.
    /// </summary>
    private List<RouteMapPoint> RemoveOthersPoints(MapPoint currentPosition, List<RouteMapPoint> points)
    {
        return points.Select( point => new { point, length = Math.Sqrt(Math.Pow(currentPosition.X - point.MapPoint.X, 2) + Math.Pow(currentPosition.Y - point.MapPoint.Y, 2))}).OrderBy(e => e.length).Select(e => e.point).Take(_properties.NearestMaxCount).ToList();
    }

   
    
    /// <summary>
    /// Marks the search origin on the map with the nearest-stop symbol.
    /// </summary>
    private void AddNearestStop(MapPoint currentPosition)
    {
        _mapVisualizer?.AddOrUpdate(StopType.NearestStop, currentPosition);
        ExistStartStop = true;
    }

    
    public bool ExistStartStop { get; set; }

    public async Task FindNearest(MapPoint? currentPosition, List<MapPoint> points, object param)
    {
        // Ids are list indexes, so FindNearestCompleted reports a point's position in the passed
        // list; e.g. the third point has id 2.
        var routePoints = points.Select((x, index) => new RouteMapPoint(x.X, x.Y, x.SpatialReference, index)).ToList();
        await FindNearest(currentPosition, routePoints, param);
    }

    public event FindNearestCompletedHandler? FindNearestCompleted;

    public async Task ReRun(MapPoint? position = null)
    {
        // Does nothing before the first FindNearest. A given position replaces the stored one, but
        // a stored Graphic param still overrides it.
        if (_lastFindNearestCall != null) 
            await FindNearest(position ?? _lastFindNearestCall.MapPoint, _lastFindNearestCall.Points,_lastFindNearestCall.Param);
    }

    /// <summary>
    /// Snapshot of FindNearest's arguments; the points list is stored by reference.
    /// </summary>
    public record LastFindNearestCall(MapPoint? MapPoint, List<RouteMapPoint>? Points,object? Param);
}

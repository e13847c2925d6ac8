// Stand-in for the Esri ArcGIS Maps SDK: the route network task; no service is asked, a solve finds no route.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Tasks.NetworkAnalysis;

public class Stop(MapPoint geometry)
{
    public MapPoint Geometry { get; } = geometry;
}

public class AttributeParameterValue
{
    public string AttributeName { get; set; }
    public string ParameterName { get; set; }
    public object ParameterValue { get; set; }
}

public class TravelMode
{
    public string ImpedanceAttributeName { get; set; }
    public IList<string> RestrictionAttributeNames { get; } = new List<string>();
    public IList<AttributeParameterValue> AttributeParameterValues { get; } = new List<AttributeParameterValue>();
}

public class RouteParameters
{
    public IReadOnlyList<Stop> Stops { get; private set; } = [];
    public bool ReturnStops { get; set; }
    public bool ReturnDirections { get; set; }
    public UnitSystem DirectionsDistanceUnits { get; set; }
    public string DirectionsLanguage { get; set; }
    public SpatialReference OutputSpatialReference { get; set; }
    public DateTimeOffset? StartTime { get; set; }
    // No service describes its travel modes, so there is no default one.
    public TravelMode TravelMode { get; set; }

    public void SetStops(IEnumerable<Stop> stops) => Stops = stops.ToList();
}

public class DirectionManeuver
{
    public double Length { get; init; }
    public TimeSpan EstimatedArrivalTimeShift { get; init; }
    public string DirectionText { get; init; }
    public DateTime? EstimatedArrivalTime { get; init; }
}

public class Route
{
    public Polyline RouteGeometry { get; init; }
    public double TotalLength { get; init; }
    public TimeSpan TotalTime { get; init; }
    public IReadOnlyList<DirectionManeuver> DirectionManeuvers { get; init; } = [];
}

public class RouteResult
{
    public IReadOnlyList<Route> Routes { get; init; } = [];
}

public class RouteTask
{
    private RouteTask(Uri url) => Url = url;

    public Uri Url { get; }

    public static Task<RouteTask> CreateAsync(Uri url) => Task.FromResult(new RouteTask(url));

    public Task<RouteParameters> CreateDefaultParametersAsync() => Task.FromResult(new RouteParameters());

    public Task<RouteResult> SolveRouteAsync(RouteParameters parameters) => Task.FromResult(new RouteResult());
}

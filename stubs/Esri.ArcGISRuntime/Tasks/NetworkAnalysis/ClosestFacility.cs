// Stand-in for the Esri ArcGIS Maps SDK: the closest-facility network task; no service is asked, a solve finds no route.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Tasks.NetworkAnalysis;

public enum TravelDirection { ToFacility, FacilityToIncident }

public class Incident(MapPoint geometry)
{
    public MapPoint Geometry { get; } = geometry;
}

public class Facility(MapPoint geometry)
{
    public MapPoint Geometry { get; } = geometry;
    public string Name { get; set; }
    public object FacilityId { get; set; }
}

public class ClosestFacilityParameters
{
    public IReadOnlyList<Incident> Incidents { get; private set; } = [];
    public IReadOnlyList<Facility> Facilities { get; private set; } = [];
    public bool ReturnRoutes { get; set; }
    public bool ReturnDirections { get; set; }
    public bool ReturnPointBarriers { get; set; }
    public bool ReturnPolylineBarriers { get; set; }
    public bool ReturnPolygonBarriers { get; set; }
    public double DefaultImpedanceCutoff { get; set; }
    public int DefaultTargetFacilityCount { get; set; }
    public TravelDirection TravelDirection { get; set; }
    public SpatialReference OutputSpatialReference { get; set; }

    public void SetIncidents(IEnumerable<Incident> incidents) => Incidents = incidents.ToList();

    public void SetFacilities(IEnumerable<Facility> facilities) => Facilities = facilities.ToList();
}

public class ClosestFacilityRoute
{
    public Polyline RouteGeometry { get; init; }
    public double TotalLength { get; init; }
    public TimeSpan TotalTime { get; init; }
    public TimeSpan TravelTime { get; init; }
}

// The facilities solved for; no facility is ranked and no route is found.
public class ClosestFacilityResult(IReadOnlyList<Facility> facilities)
{
    public IReadOnlyList<Facility> Facilities { get; } = facilities;

    public IReadOnlyList<int> GetRankedFacilityIndexes(int incidentIndex) => [];

    public ClosestFacilityRoute GetRoute(int facilityIndex, int incidentIndex) => null;
}

public class ClosestFacilityTask
{
    private ClosestFacilityTask(Uri url) => Url = url;

    public Uri Url { get; }

    public static Task<ClosestFacilityTask> CreateAsync(Uri url) => Task.FromResult(new ClosestFacilityTask(url));

    public Task<ClosestFacilityParameters> CreateDefaultParametersAsync() => Task.FromResult(new ClosestFacilityParameters());

    public Task<ClosestFacilityResult> SolveClosestFacilityAsync(ClosestFacilityParameters parameters) =>
        Task.FromResult(new ClosestFacilityResult(parameters.Facilities));
}

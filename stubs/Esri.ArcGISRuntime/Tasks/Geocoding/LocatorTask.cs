// Stand-in for the Esri ArcGIS Maps SDK: the locator task and its parameters; it asks no server and finds nothing.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Tasks.Geocoding;

public class GeocodeParameters
{
    public SpatialReference OutputSpatialReference { get; set; }
    public string CountryCode { get; set; }
    public IList<string> ResultAttributeNames { get; } = new List<string>();
}

public class ReverseGeocodeParameters
{
    public double MaxDistance { get; set; }
    public int MaxResults { get; set; }
}

public class LocatorTask
{
    public LocatorTask(Uri uri) => Uri = uri;
    public Uri Uri { get; }

    public Task<IReadOnlyList<GeocodeResult>> GeocodeAsync(string searchText, GeocodeParameters parameters, CancellationToken cancellationToken = default) =>
        Task.FromResult<IReadOnlyList<GeocodeResult>>([]);

    public Task<IReadOnlyList<GeocodeResult>> ReverseGeocodeAsync(MapPoint location, ReverseGeocodeParameters parameters, CancellationToken cancellationToken = default) =>
        Task.FromResult<IReadOnlyList<GeocodeResult>>([]);
}

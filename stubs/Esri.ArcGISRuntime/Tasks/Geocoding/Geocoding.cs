// Stand-in for the Esri ArcGIS Maps SDK: geocoding results.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Tasks.Geocoding;

public class GeocodeResult
{
    public string Label { get; init; }
    public MapPoint DisplayLocation { get; init; }
    public double Score { get; init; }
    public IReadOnlyDictionary<string, object> Attributes { get; init; }
}

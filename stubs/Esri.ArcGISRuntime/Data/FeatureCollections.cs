// Stand-in for the Esri ArcGIS Maps SDK: an in-memory feature table that keeps the features added to it, and a service geodatabase that asks no server.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Data;

public partial class FeatureCollectionTable(IEnumerable<Field> fields, GeometryType geometryType, SpatialReference spatialReference,
    bool hasZ, bool hasM) : FeatureTable
{
    private readonly List<Feature> _features = [];

    public GeometryType GeometryType { get; } = geometryType;
    public SpatialReference SpatialReference { get; } = spatialReference;
    public IReadOnlyList<Feature> Features => _features;

    public Feature CreateFeature() => new();

    public Task AddFeatureAsync(Feature feature)
    {
        _features.Add(feature);
        return Task.CompletedTask;
    }
}

public class ServiceGeodatabase(Uri uri)
{
    public Uri Source { get; } = uri;

    public Task LoadAsync() => Task.CompletedTask;
}

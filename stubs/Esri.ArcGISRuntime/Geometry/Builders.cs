// Stand-in for the Esri ArcGIS Maps SDK: geometry builders of Esri.ArcGISRuntime.Geometry.
namespace Esri.ArcGISRuntime.Geometry;

public abstract class MultipartBuilder
{
    protected MultipartBuilder(SpatialReference spatialReference)
    {
        SpatialReference = spatialReference;
    }

    public SpatialReference SpatialReference { get; }

    public PartCollection Parts { get; } = new();

    public void AddPart(IEnumerable<MapPoint> points) => Parts.Add(new Part(points, SpatialReference));

    public void AddPoint(MapPoint point)
    {
        if (Parts.Count == 0)
            AddPart([]);
        Parts[^1].Points.Add(point);
    }

    protected IEnumerable<IEnumerable<MapPoint>> PartPoints => Parts.Select(p => p.Points.ToList()).ToList();
}

public sealed class PolylineBuilder : MultipartBuilder
{
    public PolylineBuilder(SpatialReference spatialReference) : base(spatialReference)
    {
    }

    public Polyline ToGeometry() => new(PartPoints, SpatialReference);
}

public sealed class PolygonBuilder : MultipartBuilder
{
    public PolygonBuilder(SpatialReference spatialReference) : base(spatialReference)
    {
    }

    public Polygon ToGeometry() => new(PartPoints, SpatialReference);
}

public sealed class MultipointBuilder
{
    public MultipointBuilder(SpatialReference spatialReference)
    {
        SpatialReference = spatialReference;
        Points = new PointCollection(spatialReference);
    }

    public SpatialReference SpatialReference { get; }

    public PointCollection Points { get; }

    public Multipoint ToGeometry() => new(Points.ToList(), SpatialReference);
}

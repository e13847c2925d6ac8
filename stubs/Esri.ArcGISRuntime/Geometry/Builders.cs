// Stand-in for the Esri ArcGIS Maps SDK: geometry builders of Esri.ArcGISRuntime.Geometry.
namespace Esri.ArcGISRuntime.Geometry;

public abstract class MultipartBuilder
{
    protected MultipartBuilder(SpatialReference spatialReference)
    {
        SpatialReference = spatialReference;
        Parts = new PartCollection(spatialReference);
    }

    protected MultipartBuilder(Multipart geometry) : this(geometry.SpatialReference)
    {
        foreach (var part in geometry.Parts)
            Parts.Add(new Part(part.Points, geometry.SpatialReference));
    }

    public SpatialReference SpatialReference { get; }

    public PartCollection Parts { get; }

    public bool IsEmpty => Parts.All(p => p.PointCount == 0);

    public void AddPart(IEnumerable<MapPoint> points) => Parts.Add(new Part(points, SpatialReference));

    /// <summary>Adds the point to the last part, starting one if there is none.</summary>
    public void AddPoint(MapPoint point)
    {
        if (Parts.Count == 0)
            Parts.Add(new Part(SpatialReference));
        Parts[^1].AddPoint(point);
    }

    public void AddPoint(double x, double y) => AddPoint(new MapPoint(x, y, SpatialReference));

    protected IEnumerable<IEnumerable<MapPoint>> PartPoints => Parts.Select(p => p.Points.ToList()).ToList();
}

public sealed class PolylineBuilder : MultipartBuilder
{
    public PolylineBuilder(SpatialReference spatialReference) : base(spatialReference)
    {
    }

    public PolylineBuilder(Polyline polyline) : base(polyline)
    {
    }

    public Polyline ToGeometry() => new(PartPoints, SpatialReference);
}

public sealed class PolygonBuilder : MultipartBuilder
{
    public PolygonBuilder(SpatialReference spatialReference) : base(spatialReference)
    {
    }

    public PolygonBuilder(Polygon polygon) : base(polygon)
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

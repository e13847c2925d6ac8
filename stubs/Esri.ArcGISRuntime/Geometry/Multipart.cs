// Stand-in for the Esri ArcGIS Maps SDK: Esri.ArcGISRuntime.Geometry.Multipart, Polyline and Polygon.
namespace Esri.ArcGISRuntime.Geometry;

/// <summary>A geometry made of parts (paths or rings), each a list of vertices.</summary>
public abstract class Multipart : Geometry
{
    protected Multipart(IEnumerable<IEnumerable<MapPoint>> parts, SpatialReference spatialReference)
        : base(spatialReference)
    {
        Parts = new ReadOnlyPartCollection(parts.Select(p => new ReadOnlyPart(p)));
    }

    public ReadOnlyPartCollection Parts { get; }

    public override bool IsEmpty => Parts.All(p => p.PointCount == 0);

    public override Envelope Extent => ExtentOf(Parts.SelectMany(p => p.Points), SpatialReference);
}

public sealed class Polyline : Multipart
{
    /// <summary>One path, in the reference of the point collection (else of its first point).</summary>
    public Polyline(IEnumerable<MapPoint> points, SpatialReference spatialReference) : base([points], spatialReference)
    {
    }

    public Polyline(IEnumerable<MapPoint> points) : base([points], PointCollection.SpatialReferenceOf(points))
    {
    }

    /// <summary>Connected segments make one path; a segment not starting where the last ended starts a new path.</summary>
    public Polyline(IEnumerable<Segment> segments) : this(Segment.ToPaths(segments), segments.FirstOrDefault()?.SpatialReference)
    {
    }

    public Polyline(IEnumerable<IEnumerable<MapPoint>> parts, SpatialReference spatialReference = null)
        : base(parts, spatialReference)
    {
    }

    public Polyline(IEnumerable<IEnumerable<Segment>> parts, SpatialReference spatialReference)
        : this(parts.SelectMany(Segment.ToPaths), spatialReference)
    {
    }

    public override GeometryType GeometryType => GeometryType.Polyline;
}

/// <summary>Rings as given: outer rings clockwise, holes counter-clockwise by convention.</summary>
public sealed class Polygon : Multipart
{
    /// <summary>One ring, in the reference of the point collection (else of its first point).</summary>
    public Polygon(IEnumerable<MapPoint> points, SpatialReference spatialReference) : base([points], spatialReference)
    {
    }

    public Polygon(IEnumerable<MapPoint> points) : base([points], PointCollection.SpatialReferenceOf(points))
    {
    }

    public Polygon(IEnumerable<IEnumerable<MapPoint>> parts, SpatialReference spatialReference = null)
        : base(parts, spatialReference)
    {
    }

    public override GeometryType GeometryType => GeometryType.Polygon;
}

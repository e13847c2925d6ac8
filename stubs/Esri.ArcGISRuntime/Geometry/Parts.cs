// Stand-in for the Esri ArcGIS Maps SDK: point and part collections of Esri.ArcGISRuntime.Geometry.
using System.Collections.ObjectModel;

namespace Esri.ArcGISRuntime.Geometry;

/// <summary>Mutable list of vertices in one spatial reference.</summary>
public class PointCollection : Collection<MapPoint>
{
    public PointCollection()
    {
    }

    public PointCollection(SpatialReference spatialReference)
    {
        SpatialReference = spatialReference;
    }

    public PointCollection(IEnumerable<MapPoint> points, SpatialReference spatialReference) : this(spatialReference)
    {
        foreach (var p in points)
            Add(p);
    }

    public SpatialReference SpatialReference { get; }

    public void Add(double x, double y) => Add(new MapPoint(x, y, SpatialReference));

    /// <summary>The collection's own reference, else that of the first point.</summary>
    internal static SpatialReference SpatialReferenceOf(IEnumerable<MapPoint> points) =>
        (points as PointCollection)?.SpatialReference ?? points.FirstOrDefault()?.SpatialReference;
}

public sealed class ReadOnlyPointCollection : ReadOnlyCollection<MapPoint>
{
    internal ReadOnlyPointCollection(IEnumerable<MapPoint> points, SpatialReference spatialReference)
        : base(points.ToList())
    {
        SpatialReference = spatialReference;
    }

    public SpatialReference SpatialReference { get; }
}

/// <summary>One path or ring of a Polyline or Polygon.</summary>
public sealed class ReadOnlyPart
{
    internal ReadOnlyPart(IEnumerable<MapPoint> points, SpatialReference spatialReference)
    {
        Points = new ReadOnlyPointCollection(points, spatialReference);
        SpatialReference = spatialReference;
    }

    public ReadOnlyPointCollection Points { get; }

    public int PointCount => Points.Count;

    public MapPoint StartPoint => Points.FirstOrDefault();

    public MapPoint EndPoint => Points.LastOrDefault();

    public SpatialReference SpatialReference { get; }
}

public sealed class ReadOnlyPartCollection : ReadOnlyCollection<ReadOnlyPart>
{
    internal ReadOnlyPartCollection(IEnumerable<ReadOnlyPart> parts, SpatialReference spatialReference)
        : base(parts.ToList())
    {
        SpatialReference = spatialReference;
    }

    public SpatialReference SpatialReference { get; }
}

/// <summary>Mutable part of a builder.</summary>
public class Part
{
    public Part(SpatialReference spatialReference)
    {
        Points = new PointCollection(spatialReference);
    }

    public Part(IEnumerable<MapPoint> points, SpatialReference spatialReference)
    {
        Points = new PointCollection(points, spatialReference);
    }

    public PointCollection Points { get; }

    public int PointCount => Points.Count;

    public SpatialReference SpatialReference => Points.SpatialReference;

    public void AddPoint(MapPoint point) => Points.Add(point);

    public void AddPoint(double x, double y) => Points.Add(x, y);
}

public class PartCollection : Collection<Part>
{
    public PartCollection(SpatialReference spatialReference)
    {
        SpatialReference = spatialReference;
    }

    public SpatialReference SpatialReference { get; }
}

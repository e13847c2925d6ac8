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

    /// <summary>The collection's own reference, else that of the first point.</summary>
    internal static SpatialReference SpatialReferenceOf(IEnumerable<MapPoint> points) =>
        (points as PointCollection)?.SpatialReference ?? points.FirstOrDefault()?.SpatialReference;
}

public sealed class ReadOnlyPointCollection : ReadOnlyCollection<MapPoint>
{
    internal ReadOnlyPointCollection(IEnumerable<MapPoint> points) : base(points.ToList())
    {
    }
}

/// <summary>One path or ring of a Polyline or Polygon; enumerates the line segments between its vertices.</summary>
public sealed class ReadOnlyPart : IReadOnlyList<Segment>
{
    internal ReadOnlyPart(IEnumerable<MapPoint> points)
    {
        Points = new ReadOnlyPointCollection(points);
    }

    public ReadOnlyPointCollection Points { get; }

    public int PointCount => Points.Count;

    public MapPoint StartPoint => Points.FirstOrDefault();

    public int Count => Math.Max(0, Points.Count - 1);

    public Segment this[int index] => new LineSegment(Points[index], Points[index + 1]);

    public IEnumerator<Segment> GetEnumerator()
    {
        for (var i = 0; i < Count; i++)
            yield return this[i];
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public sealed class ReadOnlyPartCollection : ReadOnlyCollection<ReadOnlyPart>
{
    internal ReadOnlyPartCollection(IEnumerable<ReadOnlyPart> parts) : base(parts.ToList())
    {
    }
}

/// <summary>Mutable part of a builder.</summary>
public class Part
{
    public Part(IEnumerable<MapPoint> points, SpatialReference spatialReference)
    {
        Points = new PointCollection(points, spatialReference);
    }

    public Part(SpatialReference spatialReference) : this([], spatialReference)
    {
    }

    public PointCollection Points { get; }

    public int PointCount => Points.Count;
}

public class PartCollection : Collection<Part>
{
}

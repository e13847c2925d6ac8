// Stand-in for the Esri ArcGIS Maps SDK: the straight segments of Esri.ArcGISRuntime.Geometry parts.
namespace Esri.ArcGISRuntime.Geometry;

/// <summary>
/// Only straight segments exist in this stub; the SDK also has Bezier and elliptic arc segments.
/// </summary>
public abstract class Segment
{
    protected Segment(MapPoint startPoint, MapPoint endPoint)
    {
        StartPoint = startPoint;
        EndPoint = endPoint;
    }

    public MapPoint StartPoint { get; }

    public MapPoint EndPoint { get; }

    public SpatialReference SpatialReference => StartPoint.SpatialReference;

    internal static List<List<MapPoint>> ToPaths(IEnumerable<Segment> segments)
    {
        var paths = new List<List<MapPoint>>();
        foreach (var segment in segments)
        {
            var last = paths.LastOrDefault()?.Last();
            if (last == null || last.X != segment.StartPoint.X || last.Y != segment.StartPoint.Y)
                paths.Add([segment.StartPoint]);
            paths[^1].Add(segment.EndPoint);
        }
        return paths;
    }
}

public sealed class LineSegment : Segment
{
    public LineSegment(MapPoint startPoint, MapPoint endPoint) : base(startPoint, endPoint)
    {
    }

    public LineSegment(double xStart, double yStart, double xEnd, double yEnd, SpatialReference spatialReference = null)
        : base(new MapPoint(xStart, yStart, spatialReference), new MapPoint(xEnd, yEnd, spatialReference))
    {
    }
}

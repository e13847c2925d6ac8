// Stand-in for the Esri ArcGIS Maps SDK: spatial relations, overlays and extents of GeometryEngine, worked out by NetTopologySuite.
using NetTopologySuite.Geometries;
using Nts = NetTopologySuite.Geometries;

namespace Esri.ArcGISRuntime.Geometry;

public static partial class GeometryEngine
{
    private static readonly GeometryFactory Factory = new();

    public static bool Intersects(Geometry geometry1, Geometry geometry2) => ToNts(geometry1).Intersects(ToNts(geometry2));

    public static bool Crosses(Geometry geometry1, Geometry geometry2)
    {
        // An area and a line cross where the line runs both inside and outside the area.
        Nts.Geometry a = ToNts(geometry1), b = ToNts(geometry2);
        return a.Dimension == Dimension.Surface && b.Dimension == Dimension.Curve
            ? b.Intersects(a) && !a.Covers(b) : a.Crosses(b);
    }

    public static IReadOnlyList<Geometry> Intersections(Geometry geometry1, Geometry geometry2)
    {
        var result = ToNts(geometry1).Intersection(ToNts(geometry2));
        var sr = geometry1.SpatialReference ?? geometry2.SpatialReference;
        return Enumerable.Range(0, result.NumGeometries).Select(i => result.GetGeometryN(i)).Where(g => !g.IsEmpty)
            .Select(g => FromNts(g, sr)).ToList();
    }

    // The envelope of all the given extents; null when none is given or all are empty.
    public static Envelope CombineExtents(params Geometry[] geometries)
    {
        var extents = geometries.Where(g => g != null).Select(g => g.Extent).Where(e => !e.IsEmpty).ToList();
        return extents.Count == 0 ? null : Geometry.ExtentOf(extents.SelectMany(e => new[] { new MapPoint(e.XMin, e.YMin), new MapPoint(e.XMax, e.YMax) }),
            extents[0].SpatialReference);
    }

    private static Coordinate[] Coordinates(IEnumerable<MapPoint> points) => points.Select(p => new Coordinate(p.X, p.Y)).ToArray();

    private static Nts.Geometry ToNts(Geometry geometry) => geometry switch
    {
        MapPoint p => Factory.CreatePoint(new Coordinate(p.X, p.Y)),
        Multipoint m => Factory.CreateMultiPointFromCoords(Coordinates(m.Points)),
        Envelope e => Factory.ToGeometry(new Nts.Envelope(e.XMin, e.XMax, e.YMin, e.YMax)),
        Polyline l => Factory.CreateMultiLineString(l.Parts.Where(p => p.PointCount > 1).Select(p => Factory.CreateLineString(Coordinates(p.Points))).ToArray()),
        // Rings are joined by symmetric difference, so rings inside others make holes.
        Polygon g => g.Parts.Where(p => p.PointCount > 2).Select(p => (Nts.Geometry)Factory.CreatePolygon(Closed(Coordinates(p.Points))))
            .Aggregate((Nts.Geometry)Factory.CreatePolygon(), (a, b) => a.SymmetricDifference(b)),
        _ => throw new ArgumentException("Unsupported geometry.", nameof(geometry))
    };

    private static Coordinate[] Closed(Coordinate[] ring) => ring[0].Equals2D(ring[^1]) ? ring : [.. ring, ring[0]];

    private static Geometry FromNts(Nts.Geometry geometry, SpatialReference sr)
    {
        IEnumerable<MapPoint> Points(Nts.Geometry g) => g.Coordinates.Select(c => new MapPoint(c.X, c.Y, sr));
        // A result NetTopologySuite gives as a multi-geometry, such as a MultiPolygon from Buffer
        // or a MultiLineString, throws ArgumentException in this stub, whereas the Esri
        // GeometryEngine returns such a result as one multipart Polygon or Polyline.
        return geometry switch
        {
            Nts.Point p => new MapPoint(p.X, p.Y, sr),
            LineString l => new Polyline([Points(l)], sr),
            Nts.Polygon p => new Polygon(new[] { p.ExteriorRing }.Concat(p.InteriorRings).Select(Points), sr),
            _ => throw new ArgumentException("Unsupported geometry.", nameof(geometry))
        };
    }
}

// Stand-in for the Esri ArcGIS Maps SDK: planar length, area, label point, move and generalize of GeometryEngine (NetTopologySuite where it measures).
using NetTopologySuite.Simplify;

namespace Esri.ArcGISRuntime.Geometry;

public static partial class GeometryEngine
{
    public static double Length(Geometry geometry) => ToNts(geometry).Length;

    public static double Area(Geometry geometry) => ToNts(geometry).Area;

    // A point inside the polygon.
    public static MapPoint LabelPoint(Polygon polygon) => (MapPoint)FromNts(ToNts(polygon).InteriorPoint, polygon.SpatialReference);

    public static Geometry Move(Geometry geometry, double deltaX, double deltaY)
    {
        var sr = geometry.SpatialReference;
        MapPoint Shift(MapPoint p) => new(p.X + deltaX, p.Y + deltaY, sr);
        return geometry switch
        {
            MapPoint p => Shift(p),
            Multipoint m => new Multipoint(m.Points.Select(Shift).ToList(), sr),
            Polyline l => new Polyline(l.Parts.Select(part => part.Points.Select(Shift).ToList()).ToList(), sr),
            Polygon g => new Polygon(g.Parts.Select(part => part.Points.Select(Shift).ToList()).ToList(), sr),
            Envelope e => new Envelope(e.XMin + deltaX, e.YMin + deltaY, e.XMax + deltaX, e.YMax + deltaY, sr),
            _ => throw new ArgumentException("Unsupported geometry.", nameof(geometry))
        };
    }

    // Douglas-Peucker on each part; with removeDegenerateParts, paths under 2 and rings under 3 vertices are dropped.
    public static Geometry Generalize(Geometry geometry, double maxDeviation, bool removeDegenerateParts)
    {
        var sr = geometry.SpatialReference;
        List<List<MapPoint>> Parts(Multipart m, int minimum) => m.Parts
            .Select(part => DouglasPeuckerLineSimplifier.Simplify(Coordinates(part.Points), maxDeviation)
                .Select(c => new MapPoint(c.X, c.Y, sr)).ToList())
            .Where(part => !removeDegenerateParts || part.Count >= minimum).ToList();
        return geometry switch
        {
            Polyline l => new Polyline(Parts(l, 2), sr),
            Polygon g => new Polygon(Parts(g, 3), sr),
            _ => geometry
        };
    }
}

// Stand-in for the Esri ArcGIS Maps SDK: buffer and distance of GeometryEngine, worked out by NetTopologySuite.
namespace Esri.ArcGISRuntime.Geometry;

public static partial class GeometryEngine
{
    public static Polygon Buffer(Geometry geometry, double distance) =>
        (Polygon)FromNts(ToNts(geometry).Buffer(distance), geometry.SpatialReference);

    public static double Distance(Geometry geometry1, Geometry geometry2) => ToNts(geometry1).Distance(ToNts(geometry2));
}

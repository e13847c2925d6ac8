// Stand-in for the Esri ArcGIS Maps SDK: Esri.ArcGISRuntime.Geometry.GeometryEngine (projection through ProjNET).
namespace Esri.ArcGISRuntime.Geometry;

public static partial class GeometryEngine
{
    /// <summary>
    /// Returns the geometry in the output reference; the same geometry when both references have one WKID.
    /// </summary>
    public static Geometry Project(Geometry geometry, SpatialReference outputSpatialReference)
    {
        if (geometry == null)
            throw new ArgumentNullException(nameof(geometry));
        if (outputSpatialReference == null)
            throw new ArgumentNullException(nameof(outputSpatialReference));
        if (geometry.SpatialReference == null)
            throw new ArgumentException("Geometry has no spatial reference.", nameof(geometry));
        if (geometry.SpatialReference.IsEqual(outputSpatialReference))
            return geometry;

        var transform = Projections.Get(geometry.SpatialReference.Wkid, outputSpatialReference.Wkid);
        MapPoint Move(MapPoint p)
        {
            // Only X and Y go through the transform and the new point gets no Z, so projecting
            // drops Z values, which the SDK keeps.
            var (x, y) = transform.Transform(p.X, p.Y);
            return new MapPoint(x, y, outputSpatialReference);
        }
        IEnumerable<IEnumerable<MapPoint>> MoveParts(Multipart m) => m.Parts.Select(part => part.Points.Select(Move).ToList()).ToList();

        return geometry switch
        {
            MapPoint point => Move(point),
            Multipoint multipoint => new Multipoint(multipoint.Points.Select(Move).ToList(), outputSpatialReference),
            Polyline polyline => new Polyline(MoveParts(polyline), outputSpatialReference),
            Polygon polygon => new Polygon(MoveParts(polygon), outputSpatialReference),
            Envelope envelope => ProjectEnvelope(envelope, Move, outputSpatialReference),
            _ => throw new ArgumentException("Unsupported geometry.", nameof(geometry))
        };
    }

    private static Envelope ProjectEnvelope(Envelope envelope, Func<MapPoint, MapPoint> move, SpatialReference outputSpatialReference)
    {
        var corners = new[]
        {
            new MapPoint(envelope.XMin, envelope.YMin), new MapPoint(envelope.XMin, envelope.YMax),
            new MapPoint(envelope.XMax, envelope.YMin), new MapPoint(envelope.XMax, envelope.YMax)
        }.Select(move).ToList();
        return Geometry.ExtentOf(corners, outputSpatialReference);
    }
}

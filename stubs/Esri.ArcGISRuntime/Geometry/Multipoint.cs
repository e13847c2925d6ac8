// Stand-in for the Esri ArcGIS Maps SDK: Esri.ArcGISRuntime.Geometry.Multipoint.
namespace Esri.ArcGISRuntime.Geometry;

public sealed class Multipoint : Geometry
{
    public Multipoint(IEnumerable<MapPoint> points, SpatialReference spatialReference)
        : base(spatialReference)
    {
        Points = new ReadOnlyPointCollection(points);
    }

    public Multipoint(IEnumerable<MapPoint> points) : this(points, PointCollection.SpatialReferenceOf(points))
    {
    }

    public ReadOnlyPointCollection Points { get; }

    public override GeometryType GeometryType => GeometryType.Multipoint;

    public override bool IsEmpty => Points.Count == 0;

    public override Envelope Extent => ExtentOf(Points, SpatialReference);
}

// Stand-in for the Esri ArcGIS Maps SDK: Esri.ArcGISRuntime.Geometry.MapPoint.
namespace Esri.ArcGISRuntime.Geometry;

public sealed class MapPoint : Geometry
{
    public MapPoint(double x, double y) : this(x, y, null)
    {
    }

    public MapPoint(double x, double y, SpatialReference spatialReference) : base(spatialReference)
    {
        X = x;
        Y = y;
    }

    public MapPoint(double x, double y, double z) : this(x, y, null) => Z = z;

    public MapPoint(double x, double y, double z, SpatialReference spatialReference) : this(x, y, spatialReference) => Z = z;

    public double X { get; }

    /// <summary>
    /// Without a Z argument Z is 0 here, where the SDK gives NaN.
    /// </summary>
    public double Z { get; }

    public double Y { get; }

    public override GeometryType GeometryType => GeometryType.Point;

    public override bool IsEmpty => double.IsNaN(X) || double.IsNaN(Y);

    public override Envelope Extent => new(X, Y, X, Y, SpatialReference);
}

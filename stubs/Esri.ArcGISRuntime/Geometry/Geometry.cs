// Stand-in for the Esri ArcGIS Maps SDK: Esri.ArcGISRuntime.Geometry.Geometry, the base of all geometries.
namespace Esri.ArcGISRuntime.Geometry;

public enum GeometryType
{
    Unknown,
    Point,
    Envelope,
    Polyline,
    Polygon,
    Multipoint
}

/// <summary>Immutable geometry; keeps the coordinates and spatial reference it is given.</summary>
public abstract partial class Geometry
{
    protected Geometry(SpatialReference spatialReference)
    {
        SpatialReference = spatialReference;
    }

    public SpatialReference SpatialReference { get; }

    public abstract GeometryType GeometryType { get; }

    public abstract bool IsEmpty { get; }

    /// <summary>Bounding box; NaN ordinates for an empty geometry.</summary>
    public abstract Envelope Extent { get; }

    internal static Envelope ExtentOf(IEnumerable<MapPoint> points, SpatialReference spatialReference)
    {
        double xMin = double.NaN, yMin = double.NaN, xMax = double.NaN, yMax = double.NaN;
        foreach (var p in points)
        {
            xMin = double.IsNaN(xMin) ? p.X : Math.Min(xMin, p.X);
            yMin = double.IsNaN(yMin) ? p.Y : Math.Min(yMin, p.Y);
            xMax = double.IsNaN(xMax) ? p.X : Math.Max(xMax, p.X);
            yMax = double.IsNaN(yMax) ? p.Y : Math.Max(yMax, p.Y);
        }
        return new Envelope(xMin, yMin, xMax, yMax, spatialReference);
    }
}

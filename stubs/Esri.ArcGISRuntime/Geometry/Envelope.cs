// Stand-in for the Esri ArcGIS Maps SDK: Esri.ArcGISRuntime.Geometry.Envelope.
namespace Esri.ArcGISRuntime.Geometry;

public sealed class Envelope : Geometry
{
    /// <summary>Keeps the corners in the order given (min then max).</summary>
    public Envelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference = null)
        : base(spatialReference)
    {
        XMin = xMin;
        YMin = yMin;
        XMax = xMax;
        YMax = yMax;
    }

    public Envelope(MapPoint min, MapPoint max) : this(min.X, min.Y, max.X, max.Y, min.SpatialReference)
    {
    }

    public double XMin { get; }

    public double YMin { get; }

    public double XMax { get; }

    public double YMax { get; }

    public double Width => XMax - XMin;

    public double Height => YMax - YMin;

    public override GeometryType GeometryType => GeometryType.Envelope;

    public override bool IsEmpty => double.IsNaN(XMin) || double.IsNaN(YMin) || double.IsNaN(XMax) || double.IsNaN(YMax);

    public override Envelope Extent => this;

    public MapPoint GetCenter() => new((XMin + XMax) / 2, (YMin + YMax) / 2, SpatialReference);
}

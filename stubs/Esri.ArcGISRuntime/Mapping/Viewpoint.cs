// Stand-in for the Esri ArcGIS Maps SDK: viewpoints (what a view shows); they keep what they are given.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Mapping;

public enum ViewpointType { CenterAndScale, BoundingGeometry }

public class Viewpoint
{
    public Viewpoint(Geometry.Geometry targetGeometry) => TargetGeometry = targetGeometry;

    public Viewpoint(MapPoint center, double scale) : this(center) => TargetScale = scale;

    public Viewpoint(MapPoint center, double scale, double rotation) : this(center, scale) => Rotation = rotation;

    public Geometry.Geometry TargetGeometry { get; }
    public double TargetScale { get; } = double.NaN;
    public double Rotation { get; }
}

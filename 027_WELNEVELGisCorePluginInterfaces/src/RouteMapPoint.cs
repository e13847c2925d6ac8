using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// Route stop pairing a map point with a caller id.
  /// </summary>
  public class RouteMapPoint
  {
    /// <summary>
    /// creates <see cref="RouteMapPoint"/> from floats
    /// </summary>
    public RouteMapPoint(float x, float y, SpatialReference wkid, long id)
    {
      MapPoint = new MapPoint(x, y, wkid);
      Id = id;
    }
    /// <summary>
    /// creates <see cref="RouteMapPoint"/> from double
    /// </summary>
    public RouteMapPoint(double x, double y, SpatialReference wkid, long id)
    {
      MapPoint = new MapPoint(x, y, wkid);
      Id = id;
    }

    /// <summary>
    /// Leaves MapPoint null until set.
    /// </summary>
    public RouteMapPoint()
    {
    }

    public long Id { get; set; }
    public MapPoint MapPoint { get; set; }
  }
}

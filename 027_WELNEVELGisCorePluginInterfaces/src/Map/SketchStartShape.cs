using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  /// <summary>
  /// Occurs after starting sketch shape.
  /// </summary>
  /// <param name="id">Id of overlay, in which geometry will be drawn.</param>
  /// <param name="mapPoint">First geometry point </param>
  public delegate void SketchStartShapeHandler(string id, MapPoint mapPoint);
}

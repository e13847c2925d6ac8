using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  /// <summary>
  /// Occurs after stopping sketch shape.
  /// </summary>
  /// <param name="id">Id of overlay, in which geometry was drawn.</param>
  /// <param name="geometry">last point</param>
  public delegate void SketchStopShapeHandler(string id, Geometry geometry);
}

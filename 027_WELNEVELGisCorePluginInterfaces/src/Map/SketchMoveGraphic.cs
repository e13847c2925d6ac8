using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  /// <summary>
  /// Occurs after move graphic.
  /// For using in <see cref="IDrawOverlay.MoveGraphic"/> method.
  /// </summary>
  /// <param name="id">id of overlay, in which graphic is located</param>
  /// <param name="graphic">Graphic</param>
  public delegate void SketchMoveGraphicHandler(string id, Graphic graphic);
}

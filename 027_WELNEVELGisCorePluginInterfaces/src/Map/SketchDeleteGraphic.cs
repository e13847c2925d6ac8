using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  /// <summary>
  /// Occurs after graphic is deleted.
  /// </summary>
  /// <param name="id">id of overlay, in which graphic is located</param>
  /// <param name="graphic">Graphic</param>
  public delegate void SketchDeleteGraphicHandler(string id, Graphic graphic);
}

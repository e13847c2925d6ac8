/*
 * Signature reporting a graphic dragged within an overlay id to a map point.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void DraggedGraphicHandler(string id, Graphic graphic, MapPoint mapPoint);
}

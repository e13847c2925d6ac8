/*
 * Signature reporting a graphic dropped in an overlay id at a map point.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void DroppedGraphicHandler(string id, Graphic graphic, MapPoint mapPoint);
}

/*
 * Signature passing the graphic that became selected.
 */
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void SelectedGraphicHandler(Graphic graphic);
}

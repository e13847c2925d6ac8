/*
 * Bundles an overlay id, a graphic and a command parameter for graphic command signatures such as
 * right-click and drag.
 */
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public class CmdParam
  {
    public string GraphicsOverlayId { get; }
    public Graphic Graphic { get; }
    public object CommandParameter { get; }

    public CmdParam(string graphicsOverlayId, Graphic graphic, object commandParameter)
    {
      GraphicsOverlayId = graphicsOverlayId;
      Graphic = graphic;
      CommandParameter = commandParameter;
    }
  }
}

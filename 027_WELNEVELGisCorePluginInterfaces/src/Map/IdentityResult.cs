/*
 * Pairs a graphics overlay with the graphics found in it; the mouse down, move and up signatures
 * pass this pair.
 */
using System.Collections.Generic;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public class IdentityResult
  {
    public GraphicsOverlay GraphicsOverlay { get; }
    public List<Graphic> Graphics { get; }

    public IdentityResult(GraphicsOverlay graphicsOverlay, List<Graphic> graphics)
    {
      GraphicsOverlay = graphicsOverlay;
      Graphics = graphics;
    }
  }
}

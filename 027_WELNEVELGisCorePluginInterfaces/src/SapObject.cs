/*
 * Plain holder of a map position and its text, listed by IVehicles.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public class SapObject
  {
    public MapPoint Position { get; set; }
    public string Text { get; set; }

    public SapObject()
    { }
  }
}

/*
 * Parameterless signature for a right-click on the map.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void RightClickMapHandler();
}

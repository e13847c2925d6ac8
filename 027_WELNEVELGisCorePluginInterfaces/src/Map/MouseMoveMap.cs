/*
 * Signature for mouse movement over the map, passing an IdentityResult.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void MouseMoveMapHandler(IdentityResult identityResult);
}

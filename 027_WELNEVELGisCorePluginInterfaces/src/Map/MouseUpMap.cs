/*
 * Signature for mouse-up on the map, passing an IdentityResult.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void MouseUpMapHandler(IdentityResult identityResult);
}

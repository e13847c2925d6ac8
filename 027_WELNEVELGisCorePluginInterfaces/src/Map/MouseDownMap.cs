/*
 * Signature for mouse-down on the map, passing an IdentityResult.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void MouseDownMapHandler(IdentityResult identityResult);
}

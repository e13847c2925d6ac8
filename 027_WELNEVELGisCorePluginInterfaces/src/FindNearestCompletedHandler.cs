/*
 * Signature for IRouting's FindNearestCompleted event, passing a long id.
 */
namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void FindNearestCompletedHandler(long id);
}

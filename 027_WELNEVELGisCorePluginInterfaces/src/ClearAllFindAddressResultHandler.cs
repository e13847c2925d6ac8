/*
 * Parameterless callback signature for ISpatial's ClearAllFindAddressResult event.
 */
namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void ClearAllFindAddressResultHandler();
}

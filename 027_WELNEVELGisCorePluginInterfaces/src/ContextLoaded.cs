/*
 * Parameterless callback signature used by IMapBookmark's ContextLoaded event.
 */
namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void ContextLoaded();
}

/*
 * Signature for the end of a graphic drag, passing its CmdParam.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void StopDragHandler(CmdParam cmdParam);
}

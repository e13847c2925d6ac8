/*
 * Signature for the start of a graphic drag, passing its CmdParam.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void StartDragHandler(CmdParam cmdParam);
}

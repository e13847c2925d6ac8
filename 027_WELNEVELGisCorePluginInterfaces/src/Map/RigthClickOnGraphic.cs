/*
 * Signature for a right-click on a graphic, passing its CmdParam.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void RigthClickOnGraphicHandler(CmdParam cmdParam);
}

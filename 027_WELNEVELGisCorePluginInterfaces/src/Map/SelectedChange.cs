/*
 * Parameterless signature announcing that a selection changed.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void SelectedChangeHandler();
}

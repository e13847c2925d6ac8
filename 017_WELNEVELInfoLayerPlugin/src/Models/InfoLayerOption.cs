/*
 * Which layers an info query covers: the visible ones, all of them, or only the first.
 */
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.InfoLayerPlugin.Models;

public enum InfoLayerOption
{
    [LocalizeDescription("Viditelné")]
    Visible = 0,
    [LocalizeDescription("Všechny")]
    All = 1,
    [LocalizeDescription("Jen první")]
    Top = 2,
}

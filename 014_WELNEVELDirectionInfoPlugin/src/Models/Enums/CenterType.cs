/*
 * Two centring choices, screen centre (0) or cursor (1), each with a localised display label.
 */
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.DirectionInfoPlugin.Models.Enums
{
    public enum CenterType
    {
        [LocalizeDescription("Střed obrazovky")] CenterOfScreen,//0
        [LocalizeDescription("Kurzor")] Cursor//1
    }
}

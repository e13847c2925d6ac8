/*
 * Lists the input graphic kinds None, Point, Polyline and Polygon, each tagged with a display
 * description.
 */
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.GPPlugin.Models
{
    public enum InputGraphicType
    {
        [LocalizeDescription("Žádná")]
        None,
        [LocalizeDescription("Bod")]
        Point,
        [LocalizeDescription("Polyline")]
        Polyline,
        [LocalizeDescription("Polygon")]
        Polygon
    }
}

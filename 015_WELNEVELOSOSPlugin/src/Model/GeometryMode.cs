/*
 * Drawing shapes a geometry editor can be set to; None, listed first, is the default value.
 */
namespace WELNEVEL.OSOSPlugin.Model
{
    public enum GeometryMode
    {
        None,
        Point,
        Text,
        Polygon,
        Polyline,
        FreehandPolygon,
        FreehandPolyline,
        Circle,
        Rectangle,
        Arrow,
        Elipse
    }
}

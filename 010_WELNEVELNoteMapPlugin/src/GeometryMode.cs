/*
 * Drawing tools a user can pick; None is zero, so a default value means no tool.
 */
namespace WELNEVEL.NoteMapPlugin
{
    public enum GeometryMode
    {
        None = 0,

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

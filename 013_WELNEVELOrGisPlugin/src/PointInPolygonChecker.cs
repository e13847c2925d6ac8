/*
 * Checks whether a point lies inside a polygon by building a System.Drawing GraphicsPath from the
 * polygon's vertices and a Region from that path. The Region then reports whether a coordinate is
 * visible. Either constructor fills both fields, and the CheckInside overloads only read them.
 */
using System;
using Esri.ArcGISRuntime.Geometry;
using System.Drawing;
using System.Linq;
using MapPoint = Esri.ArcGISRuntime.Geometry.MapPoint;
using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;

namespace WELNEVEL.OrGISPlugin;
public class PointInPolygonChecker
{
    private GraphicsPath _path;
    private Region _region;

    public PointInPolygonChecker(System.Drawing.Point[] points)
    {
        var types = Enumerable.Repeat((byte)1, points.Length).ToArray();
        _path = new GraphicsPath(points, types);
        _region = new Region(_path);

    }

    public PointInPolygonChecker(Geometry geometry)
    {
        // Only the first part of the polygon is used, and each vertex is rounded to whole units,
        // so a vertex at 10.6 becomes 11.
        var points = ((Multipart)(geometry as Polygon)).Parts.First()?.Points.Select(p => new Point { X = (int)Math.Round(p.X), Y = (int)Math.Round(p.Y) })
            .ToArray();
        var types = Enumerable.Repeat((byte)1, points.Length).ToArray();
        _path = new GraphicsPath(points, types);
        _region = new Region(_path);
    }

    public bool CheckInside(int x, int y)
    {
        if (_path is null)
        {
            return false;
        }

        return _region.IsVisible(x, y);
    }

    public bool CheckInside(MapPoint pnt)
    {
        if (_path is null)
        {
            return false;
        }

        return _region.IsVisible((float) pnt.X, (float) pnt.Y);
    }

}

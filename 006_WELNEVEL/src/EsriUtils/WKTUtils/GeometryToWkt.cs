using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.EsriUtils.WKTUtils
{
    /// <summary>
    /// Writes Esri geometries as OGC well-known text, the reverse of GeometryFromWKT. Numbers use
    /// the invariant culture and the shortest text that reads back to the same value.
    /// </summary>
    public class GeometryToWkt
    {
        /// <summary>
        /// Writes the tagged text of the geometry, indented by level steps of two spaces. A
        /// MapPoint is a POINT, a Multipoint a MULTIPOINT, a Polyline a LINESTRING (one part) or
        /// MULTILINESTRING, an Envelope a POLYGON. A Polygon's clockwise rings start polygons and
        /// each counter-clockwise ring is a hole of the polygon before it (the first ring always
        /// starts one): one polygon gives POLYGON, more give MULTIPOLYGON. Rings are written
        /// closed, outer rings counter-clockwise and holes clockwise.
        /// </summary>
        public void AppendGeometryTaggedText(Geometry geometry, int level, TextWriter writer)
        {
            if (geometry == null)
                throw new ArgumentNullException(nameof(geometry));
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));

            writer.Write(new string(' ', Math.Max(level, 0) * 2));
            switch (geometry)
            {
                case MapPoint point:
                    writer.Write("POINT ");
                    AppendList(point.IsEmpty ? [] : new[] { point }, AppendCoordinate, writer);
                    break;
                case Multipoint multipoint:
                    writer.Write("MULTIPOINT ");
                    AppendList(multipoint.Points, (p, w) => AppendList(new[] { p }, AppendCoordinate, w), writer);
                    break;
                case Polyline polyline:
                    var lines = polyline.Parts.Select(part => part.Points.ToList()).ToList();
                    if (lines.Count <= 1)
                    {
                        writer.Write("LINESTRING ");
                        AppendLineString(lines.FirstOrDefault() ?? [], writer);
                    }
                    else
                    {
                        writer.Write("MULTILINESTRING ");
                        AppendList(lines, AppendLineString, writer);
                    }
                    break;
                case Polygon polygon:
                    var polygons = GroupRings(polygon);
                    if (polygons.Count <= 1)
                    {
                        writer.Write("POLYGON ");
                        AppendList(polygons.FirstOrDefault() ?? [], AppendLineString, writer);
                    }
                    else
                    {
                        writer.Write("MULTIPOLYGON ");
                        AppendList(polygons, (rings, w) => AppendList(rings, AppendLineString, w), writer);
                    }
                    break;
                case Envelope envelope:
                    writer.Write("POLYGON ");
                    var ring = new List<MapPoint>
                    {
                        new(envelope.XMin, envelope.YMin), new(envelope.XMax, envelope.YMin),
                        new(envelope.XMax, envelope.YMax), new(envelope.XMin, envelope.YMax),
                        new(envelope.XMin, envelope.YMin)
                    };
                    AppendList(envelope.IsEmpty ? [] : new[] { ring }, AppendLineString, writer);
                    break;
                default:
                    throw new ArgumentException($"Geometry type {geometry.GeometryType} is not supported.", nameof(geometry));
            }
        }

        /// <summary>Closed rings grouped per polygon, outer ring first and counter-clockwise.</summary>
        private static List<List<List<MapPoint>>> GroupRings(Polygon polygon)
        {
            var polygons = new List<List<List<MapPoint>>>();
            foreach (var part in polygon.Parts.Where(p => p.PointCount > 0))
            {
                var ring = part.Points.ToList();
                if (ring[0].X != ring[^1].X || ring[0].Y != ring[^1].Y)
                    ring.Add(ring[0]);
                var counterClockwise = Algorithms.IsCCW(new PointCollection(ring, null));
                var isOuter = polygons.Count == 0 || !counterClockwise;
                if (isOuter)
                    polygons.Add(new List<List<MapPoint>>());
                // Outer rings are written counter-clockwise, holes clockwise.
                if (counterClockwise != isOuter)
                    ring.Reverse();
                polygons[^1].Add(ring);
            }
            return polygons;
        }

        private static void AppendLineString(List<MapPoint> points, TextWriter writer)
        {
            AppendList(points, AppendCoordinate, writer);
        }

        private static void AppendCoordinate(MapPoint point, TextWriter writer)
        {
            writer.Write(point.X.ToString("R", CultureInfo.InvariantCulture));
            writer.Write(' ');
            writer.Write(point.Y.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>"EMPTY" for no items, else "(" items separated by ", " then ")".</summary>
        private static void AppendList<T>(IEnumerable<T> items, Action<T, TextWriter> appendItem, TextWriter writer)
        {
            var list = items.ToList();
            if (list.Count == 0)
            {
                writer.Write("EMPTY");
                return;
            }
            writer.Write('(');
            for (var i = 0; i < list.Count; i++)
            {
                if (i > 0)
                    writer.Write(", ");
                appendItem(list[i], writer);
            }
            writer.Write(')');
        }
    }
}

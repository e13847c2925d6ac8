using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.EsriUtils.WKTUtils
{
    /// <summary>
    /// Reads OGC well-known text into Esri geometries: POINT, LINESTRING, POLYGON, MULTIPOINT,
    /// MULTILINESTRING and MULTIPOLYGON (each may be EMPTY). Z and M ordinates are skipped. The
    /// result has no spatial reference, since the text carries none.
    /// </summary>
    public static class GeometryFromWKT
    {
        /// <summary>
        /// POINT gives a MapPoint, MULTIPOINT a Multipoint, LINESTRING and MULTILINESTRING a
        /// Polyline with one part per line string, POLYGON and MULTIPOLYGON a Polygon with all
        /// rings as parts. Outer rings are turned clockwise and holes counter-clockwise, as Esri
        /// polygons expect. Throws ArgumentNullException for null, and ArgumentException for
        /// malformed text, an unknown geometry type, or a ring that is not closed.
        /// </summary>
        public static Geometry Parse(string wellKnownText)
        {
            if (wellKnownText == null)
                throw new ArgumentNullException(nameof(wellKnownText));

            using var reader = new StringReader(wellKnownText);
            var tokenizer = new WktStreamTokenizer(reader);
            var geometry = ReadGeometryTaggedText(tokenizer);
            if (tokenizer.NextToken() != TokenType.Eof)
                throw Error(tokenizer, "end of text");
            return geometry;
        }

        private static Geometry ReadGeometryTaggedText(WktStreamTokenizer tokenizer)
        {
            if (tokenizer.NextToken() != TokenType.Word)
                throw Error(tokenizer, "geometry type");
            var type = tokenizer.TokenValue.ToUpperInvariant();

            // Dimension tag of "POINT Z (1 2 3)" and the like.
            if (tokenizer.NextToken() == TokenType.Word && tokenizer.TokenValue.ToUpperInvariant() is "Z" or "M" or "ZM")
                tokenizer.NextToken();
            tokenizer.PushBack();

            switch (type)
            {
                case "POINT":
                    var points = ReadList(tokenizer, ReadCoordinate);
                    if (points.Count > 1)
                        throw new ArgumentException("POINT has more than one coordinate.");
                    return points.Count == 0 ? new MapPoint(double.NaN, double.NaN) : points[0];
                case "MULTIPOINT":
                    var multipointBuilder = new MultipointBuilder(null);
                    ReadList(tokenizer, ReadMultiPointMember).ForEach(multipointBuilder.Points.Add);
                    return multipointBuilder.ToGeometry();
                case "LINESTRING":
                    return ToPolyline(ReadLineString(tokenizer) is { Count: > 0 } line ? [line] : []);
                case "MULTILINESTRING":
                    return ToPolyline(ReadList(tokenizer, ReadLineString));
                case "POLYGON":
                    return ToPolygon(ReadPolygon(tokenizer));
                case "MULTIPOLYGON":
                    return ToPolygon(ReadList(tokenizer, ReadPolygon).SelectMany(rings => rings).ToList());
                default:
                    throw new ArgumentException($"Geometry type '{type}' is not supported.");
            }
        }

        private static Polyline ToPolyline(List<List<MapPoint>> lines)
        {
            var builder = new PolylineBuilder(null);
            lines.ForEach(builder.AddPart);
            return builder.ToGeometry();
        }

        private static Polygon ToPolygon(List<List<MapPoint>> rings)
        {
            var builder = new PolygonBuilder(null);
            rings.ForEach(builder.AddPart);
            return builder.ToGeometry();
        }

        /// <summary>Rings of one polygon: the first made clockwise, the holes counter-clockwise.</summary>
        private static List<List<MapPoint>> ReadPolygon(WktStreamTokenizer tokenizer)
        {
            var rings = ReadList(tokenizer, ReadLineString);
            for (var i = 0; i < rings.Count; i++)
            {
                var ring = rings[i];
                var first = ring.FirstOrDefault();
                var last = ring.LastOrDefault();
                if (first == null || first.X != last.X || first.Y != last.Y)
                    throw new ArgumentException("Invalid LinearRing: the first and last points differ.");
                var clockwise = i == 0;
                if (Algorithms.IsCCW(new PointCollection(ring, null)) == clockwise)
                    ring.Reverse();
            }
            return rings;
        }

        private static List<MapPoint> ReadLineString(WktStreamTokenizer tokenizer)
        {
            return ReadList(tokenizer, ReadCoordinate);
        }

        /// <summary>A MULTIPOINT member is written either "(x y)" or "x y".</summary>
        private static MapPoint ReadMultiPointMember(WktStreamTokenizer tokenizer)
        {
            tokenizer.NextToken();
            if (tokenizer.TokenValue != "(")
            {
                tokenizer.PushBack();
                return ReadCoordinate(tokenizer);
            }
            var point = ReadCoordinate(tokenizer);
            tokenizer.NextToken();
            Expect(tokenizer, ")");
            return point;
        }

        /// <summary>"x y"; further ordinates (Z, M) are read and dropped.</summary>
        private static MapPoint ReadCoordinate(WktStreamTokenizer tokenizer)
        {
            var x = ReadNumber(tokenizer);
            var y = ReadNumber(tokenizer);
            while (tokenizer.NextToken() == TokenType.Number)
            {
            }
            tokenizer.PushBack();
            return new MapPoint(x, y);
        }

        private static double ReadNumber(WktStreamTokenizer tokenizer)
        {
            tokenizer.NextToken();
            if (!tokenizer.TryGetNumber(out var value))
                throw Error(tokenizer, "number");
            return value;
        }

        /// <summary>EMPTY, or "(" items separated by "," then ")".</summary>
        private static List<T> ReadList<T>(WktStreamTokenizer tokenizer, Func<WktStreamTokenizer, T> readItem)
        {
            var items = new List<T>();
            tokenizer.NextToken();
            if (tokenizer.TokenType == TokenType.Word && tokenizer.TokenValue.ToUpperInvariant() == "EMPTY")
                return items;
            Expect(tokenizer, "(");
            do
            {
                items.Add(readItem(tokenizer));
                tokenizer.NextToken();
            } while (tokenizer.TokenValue == ",");
            Expect(tokenizer, ")");
            return items;
        }

        private static void Expect(WktStreamTokenizer tokenizer, string symbol)
        {
            if (tokenizer.TokenType != TokenType.Symbol || tokenizer.TokenValue != symbol)
                throw Error(tokenizer, $"'{symbol}'");
        }

        private static ArgumentException Error(WktStreamTokenizer tokenizer, string expected)
        {
            return new ArgumentException(
                $"Expected {expected} but found '{tokenizer.TokenValue}' at line {tokenizer.LineNumber}, column {tokenizer.Column}.");
        }
    }
}

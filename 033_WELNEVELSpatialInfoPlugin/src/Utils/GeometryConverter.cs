/*
 * Turns an arbitrary object holding Esri-style JSON geometry into ArcGIS Runtime geometry.
 * GetGeometry serializes the object with System.Text.Json, then picks a parser by the esriGeometry
 * type name, and that parser deserializes the string into one of the nested shape classes and
 * feeds its coordinates into a builder. Every result is tagged with the one shared spatial
 * reference with WKID 5514. A null input, an unknown type name or a missing paths, rings or points
 * array gives null.
 */
using System.Text.Json.Serialization;
using System.Text.Json;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.SpatialInfoPlugin.Utils
{
    public static class GeometryConverter
    {
        /// <summary>
        /// This is created once and attached to every geometry built here, because the shape
        /// classes have no spatialReference property and the input's own reference is never read.
        /// </summary>
        private static SpatialReference _defaultSpatialReference = SpatialReference.Create(5514);

        public static Geometry GetGeometry(this object geometry, string geometryType)
        {
            if (geometry == null)
            {
                return null;
            }

            // Serializing first lets any object whose JSON has the right property names be re-read
            // through the shape classes. With default options the names x, y, z, paths, rings and
            // points match case-sensitively.
            var serializedGeometry = JsonSerializer.Serialize(geometry);
            // The type names are compared exactly, so a value such as "esriGeometryEnvelope" or a
            // differently cased name falls to the default and returns null.
            switch (geometryType)
            {
                case "esriGeometryPoint":
                    return ParsePoint(serializedGeometry);
                case "esriGeometryPolyline":
                    return ParsePolyline(serializedGeometry);
                case "esriGeometryPolygon":
                    return ParsePolygon(serializedGeometry);
                case "esriGeometryMultipoint":
                    return ParseMultipoint(serializedGeometry);
                default:
                    return null;
            }
        }

        // Metody pro parsování z JSON do jednotlivých geometrií
        private static MapPoint? ParsePoint(string serializedGeometry)
        {
            var point = JsonSerializer.Deserialize<PointGeometry>(serializedGeometry);
            if (point == null)
            {
                return null;
            }
            // A missing z deserializes as null and becomes 0.0, so for example
            // {"x":-742000,"y":-1043000} gives MapPoint(-742000, -1043000, 0) in 5514.
            return new MapPoint(point.X, point.Y, point.Z ?? 0.0, _defaultSpatialReference);
        }

        private static Polyline ? ParsePolyline(string serializedGeometry)
        {
            var polyline = JsonSerializer.Deserialize<PolylineGeometry>(serializedGeometry);
            if (polyline?.Paths == null)
            {
                return null;
            }

            // For example, paths [[[0,0],[10,0]],[[0,5],[10,5,2]]] build two parts of two vertices
            // each, and only the last vertex gets z 2 while the others get 0.
            var builder = new PolylineBuilder(_defaultSpatialReference);
            foreach (var path in polyline.Paths)
            {
                builder.Parts.Add(new Part(_defaultSpatialReference));
                foreach (var point in path)
                {
                    // Each path starts its own part and its vertices are appended to it; each
                    // point needs at least two values or indexing throws.
                    builder.AddPoint(new MapPoint(point[0], point[1], point.Count > 2 ? point[2] : 0.0));
                }
            }
            // An empty paths array still reaches this line and yields a polyline with no parts,
            // not null.
            return builder.ToGeometry();
        }

        private static Polygon? ParsePolygon(string serializedGeometry)
        {
            var polygon = JsonSerializer.Deserialize<PolygonGeometry>(serializedGeometry);
            if (polygon?.Rings == null)
            {
                return null;
            }

            // The rings go into the builder exactly as listed, because nothing here closes,
            // reorients or simplifies them.
            var builder = new PolygonBuilder(_defaultSpatialReference);
            foreach (var ring in polygon.Rings)
            {
                builder.Parts.Add(new Part(_defaultSpatialReference));
                foreach (var point in ring)
                {
                    // As with polylines, each ring's vertices go into their own part.
                    builder.AddPoint(new MapPoint(point[0], point[1], point.Count > 2 ? point[2] : 0.0));
                }
            }
            return builder.ToGeometry();
        }

        private static Multipoint? ParseMultipoint(string serializedGeometry)
        {
            var multipoint = JsonSerializer.Deserialize<MultipointGeometry>(serializedGeometry);
            if (multipoint?.Points == null)
            {
                return null;
            }

            var builder = new MultipointBuilder(_defaultSpatialReference);
            foreach (var point in multipoint.Points)
            {
                // Each entry is [x, y] or [x, y, z], and a third value becomes z, otherwise 0.0.
                builder.Points.Add(new MapPoint(point[0], point[1], point.Count > 2 ? point[2] : 0.0));
            }
            return builder.ToGeometry();
        }

        // Třídy pro jednotlivé geometrie
        public class PointGeometry
        {
            /// <summary>
            /// X and Y are non-nullable, so JSON without them deserializes to 0.0 and does not
            /// fail.
            /// </summary>
            [JsonPropertyName("x")]
            public double X { get; set; }

            [JsonPropertyName("y")]
            public double Y { get; set; }

            [JsonPropertyName("z")]
            public double? Z { get; set; }
        }

        public class PolylineGeometry
        {
            /// <summary>
            /// Each path is a list of vertices, and each vertex is a list of at least two numbers.
            /// </summary>
            [JsonPropertyName("paths")]
            public List<List<List<double>>> Paths { get; set; }
        }

        public class PolygonGeometry
        {
            [JsonPropertyName("rings")]
            public List<List<List<double>>> Rings { get; set; }
        }

        public class MultipointGeometry
        {
            [JsonPropertyName("points")]
            public List<List<double>> Points { get; set; }
        }
    }
}

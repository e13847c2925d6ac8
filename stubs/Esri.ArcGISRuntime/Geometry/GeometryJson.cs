// Stand-in for the Esri ArcGIS Maps SDK: geometry to and from JSON in the ArcGIS REST shape (x/y, points, paths, rings, xmin..ymax).
using Newtonsoft.Json.Linq;

namespace Esri.ArcGISRuntime.Geometry;

public abstract partial class Geometry
{
    public string ToJson()
    {
        static JArray Xy(MapPoint p) => new(p.X, p.Y);
        static JArray Parts(Multipart m) => new(m.Parts.Select(p => new JArray(p.Points.Select(Xy))));
        // No z or hasZ is written here, and FromJson reads none, while the SDK writes and reads Z
        // for geometries that have it.
        var json = this switch
        {
            MapPoint p => new JObject { ["x"] = p.X, ["y"] = p.Y },
            Multipoint m => new JObject { ["points"] = new JArray(m.Points.Select(Xy)) },
            Polyline l => new JObject { ["paths"] = Parts(l) },
            Polygon g => new JObject { ["rings"] = Parts(g) },
            Envelope e => new JObject { ["xmin"] = e.XMin, ["ymin"] = e.YMin, ["xmax"] = e.XMax, ["ymax"] = e.YMax },
            _ => throw new NotSupportedException(GetType().Name)
        };
        if (SpatialReference != null)
            json["spatialReference"] = new JObject { ["wkid"] = SpatialReference.Wkid };
        return json.ToString(Newtonsoft.Json.Formatting.None);
    }

    public static Geometry FromJson(string json)
    {
        var o = JObject.Parse(json);
        var sr = o["spatialReference"]?["wkid"] is { } wkid ? new SpatialReference((int)wkid) : null;
        MapPoint Point(JToken t) => new((double)t[0], (double)t[1], sr);
        IEnumerable<IEnumerable<MapPoint>> Parts(JToken t) => t.Select(part => part.Select(Point).ToList()).ToList();
        if (o["x"] != null)
            return new MapPoint((double)o["x"], (double)o["y"], sr);
        if (o["points"] is { } points)
            return new Multipoint(points.Select(Point).ToList(), sr);
        if (o["paths"] is { } paths)
            return new Polyline(Parts(paths), sr);
        if (o["rings"] is { } rings)
            return new Polygon(Parts(rings), sr);
        if (o["xmin"] != null)
            return new Envelope((double)o["xmin"], (double)o["ymin"], (double)o["xmax"], (double)o["ymax"], sr);
        throw new ArgumentException("Not a geometry JSON.", nameof(json));
    }
}

// Stand-in for the Esri ArcGIS Maps SDK: simple and text symbols to and from JSON in the ArcGIS REST shape (esriSMS, esriSLS, esriSFS, esriTS).
using System.Drawing;
using Newtonsoft.Json.Linq;

namespace Esri.ArcGISRuntime.Symbology;

public abstract partial class Symbol
{
    public string ToJson() => ToJObject(this).ToString(Newtonsoft.Json.Formatting.None);

    public static Symbol FromJson(string json) => FromJObject(JObject.Parse(json));

    private static JToken ColorJson(Color c) => c.IsEmpty ? JValue.CreateNull() : new JArray(c.R, c.G, c.B, c.A);

    private static Color ColorOf(JToken t) => t is JArray a ? Color.FromArgb((int)a[3], (int)a[0], (int)a[1], (int)a[2]) : Color.Empty;

    /// <summary>
    /// Composite, picture and any other symbol types throw NotSupportedException here, while the
    /// SDK writes JSON for those symbols too.
    /// </summary>
    private static JObject ToJObject(Symbol symbol) => symbol switch
    {
        null => null,
        SimpleMarkerSymbol m => new JObject
        {
            ["type"] = "esriSMS", ["style"] = "esriSMS" + m.Style, ["color"] = ColorJson(m.Color), ["size"] = m.Size,
            ["angle"] = m.Angle, ["xoffset"] = m.OffsetX, ["yoffset"] = m.OffsetY, ["outline"] = ToJObject(m.Outline)
        },
        SimpleLineSymbol l => new JObject
            { ["type"] = "esriSLS", ["style"] = "esriSLS" + l.Style, ["color"] = ColorJson(l.Color), ["width"] = l.Width },
        SimpleFillSymbol f => new JObject
            { ["type"] = "esriSFS", ["style"] = "esriSFS" + f.Style, ["color"] = ColorJson(f.Color), ["outline"] = ToJObject(f.Outline) },
        TextSymbol t => new JObject
        {
            ["type"] = "esriTS", ["text"] = t.Text, ["color"] = ColorJson(t.Color), ["backgroundColor"] = ColorJson(t.BackgroundColor),
            ["borderLineColor"] = ColorJson(t.OutlineColor), ["borderLineSize"] = t.OutlineWidth, ["angle"] = t.Angle,
            ["xoffset"] = t.OffsetX, ["yoffset"] = t.OffsetY, ["horizontalAlignment"] = t.HorizontalAlignment.ToString(),
            ["verticalAlignment"] = t.VerticalAlignment.ToString(),
            ["font"] = new JObject { ["size"] = t.Size, ["family"] = t.FontFamily, ["weight"] = t.FontWeight.ToString() }
        },
        _ => throw new NotSupportedException(symbol.GetType().Name)
    };

    private static T Style<T>(JToken o, string prefix) where T : struct, Enum => Enum.Parse<T>(((string)o["style"]).Substring(prefix.Length));

    /// <summary>
    /// Alignments and font weight are parsed by exact enum name, so lowercase values such as
    /// "middle" or "bold", as found in ArcGIS REST symbol JSON, throw here instead of being read.
    /// </summary>
    private static Symbol FromJObject(JToken o) => (string)(o as JObject)?["type"] switch
    {
        null => null,
        "esriSMS" => new SimpleMarkerSymbol(Style<SimpleMarkerSymbolStyle>(o, "esriSMS"), ColorOf(o["color"]), (double)o["size"])
        {
            Angle = (double)o["angle"], OffsetX = (double)o["xoffset"], OffsetY = (double)o["yoffset"],
            Outline = (SimpleLineSymbol)FromJObject(o["outline"])
        },
        "esriSLS" => new SimpleLineSymbol(Style<SimpleLineSymbolStyle>(o, "esriSLS"), ColorOf(o["color"]), (double)o["width"]),
        "esriSFS" => new SimpleFillSymbol(Style<SimpleFillSymbolStyle>(o, "esriSFS"), ColorOf(o["color"]), (SimpleLineSymbol)FromJObject(o["outline"])),
        "esriTS" => new TextSymbol((string)o["text"], ColorOf(o["color"]), (double)o["font"]["size"],
            Enum.Parse<HorizontalAlignment>((string)o["horizontalAlignment"]), Enum.Parse<VerticalAlignment>((string)o["verticalAlignment"]))
        {
            BackgroundColor = ColorOf(o["backgroundColor"]), OutlineColor = ColorOf(o["borderLineColor"]),
            OutlineWidth = (double)o["borderLineSize"], Angle = (double)o["angle"], OffsetX = (double)o["xoffset"],
            OffsetY = (double)o["yoffset"], FontFamily = (string)o["font"]["family"],
            FontWeight = Enum.Parse<FontWeight>((string)o["font"]["weight"])
        },
        var type => throw new NotSupportedException(type)
    };
}

using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

namespace WELNEVEL.RALRIROIntegrationPlugin.NamedPipes;

/// <summary>
/// Turns the string parameters of a GisMessage into values and back. Numbers are read with either
/// a decimal point or a decimal comma; objects travel as XmlSerializer documents.
/// </summary>
public static class SerializeUtils
{
    public static long ToInt64(string value) => long.Parse(value, CultureInfo.InvariantCulture);

    public static int ToInt32(string value) => int.Parse(value, CultureInfo.InvariantCulture);

    public static double ToDouble(string value) =>
        double.Parse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);

    public static double? ToNullableDouble(string value) => string.IsNullOrWhiteSpace(value) ? null : ToDouble(value);

    public static bool ToBool(string value) => bool.Parse(value);

    /// <summary>
    /// Takes a full or assembly-qualified type name; plain full names are looked up among the
    /// public contract types.
    /// </summary>
    public static Type ToType(string value) => Type.GetType(value) ?? typeof(DynamicFeature).Assembly.GetType(value, true);

    public static T FromXml<T>(string xml)
    {
        using var reader = new StringReader(xml);
        return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
    }

    public static string ToXml(object value)
    {
        if (value == null)
            return null;
        using var writer = new StringWriter();
        new XmlSerializer(value.GetType()).Serialize(writer, value);
        return writer.ToString();
    }

    /// <summary>
    /// Point sequences are sent as a list, so the other side reads them with FromXml&lt;List&lt;Point&gt;&gt;.
    /// </summary>
    public static string ToXml(IEnumerable<Point> points) => ToXml((object)points?.ToList());

    public static List<Information> ToInfoList<T>(Dictionary<string, T> values) =>
        values?.Select(pair => new Information { Key = pair.Key, Value = pair.Value?.ToString() }).ToList();

    /// <summary>
    /// Reads a colour such as "#FF0000" or "Red".
    /// </summary>
    public static SolidColorBrush GetBrush(string value) => (SolidColorBrush)new BrushConverter().ConvertFromString(value);

    public static SolidColorBrush ToBrush(string value) => GetBrush(value);

    /// <summary>
    /// Encodes the image as PNG for "PNG", otherwise as JPEG; a missing image gives null.
    /// </summary>
    public static string ToBase64(BitmapSource bitmap, string format)
    {
        if (bitmap == null)
            return null;
        BitmapEncoder encoder = format == "PNG" ? new PngBitmapEncoder() : new JpegBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmap));
        using var stream = new MemoryStream();
        encoder.Save(stream);
        return Convert.ToBase64String(stream.ToArray());
    }

    /// <summary>
    /// Reads untyped JSON values as plain CLR values (string, bool, long or double) instead of
    /// JsonElement.
    /// </summary>
    public class JsonObjectConverter : JsonConverter<object>
    {
        public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            reader.TokenType switch
            {
                JsonTokenType.True => true,
                JsonTokenType.False => false,
                JsonTokenType.Number when reader.TryGetInt64(out var number) => number,
                JsonTokenType.Number => reader.GetDouble(),
                JsonTokenType.String => reader.GetString(),
                _ => JsonDocument.ParseValue(ref reader).RootElement.Clone()
            };

        public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options) =>
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}

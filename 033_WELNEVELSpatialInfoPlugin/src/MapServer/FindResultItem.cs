/*
 * One match from a map server find response: the layer searched, the field and value that matched,
 * the attributes and the geometry, read from camel-case JSON names.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WELNEVEL.SpatialInfoPlugin.MapServer;

public class FindResultItem : Interfaces.IMapServerFeature
{
    [JsonPropertyName("layerId")]
    public int LayerId { get; set; }

    [JsonPropertyName("layerName")]
    public string LayerName { get; set; }

    [JsonPropertyName("displayFieldName")]
    public string DisplayFieldName { get; set; }

    [JsonPropertyName("foundFieldName")]
    public string FoundFieldName { get; set; }

    [JsonPropertyName("value")]
    public string Value { get; set; }

    [JsonPropertyName("attributes")]
    public Dictionary<string, object?> Attributes { get; set; }

    [JsonPropertyName("geometryType")]
    public string GeometryType { get; set; }

    [JsonPropertyName("hasZ")]
    public bool HasZ { get; set; }

    [JsonPropertyName("hasM")]
    public bool HasM { get; set; }

    /// <summary>
    /// Because it is typed as object, System.Text.Json leaves the geometry as a JsonElement for
    /// callers to interpret.
    /// </summary>
    [JsonPropertyName("geometry")]
    public object Geometry { get; set; }
}

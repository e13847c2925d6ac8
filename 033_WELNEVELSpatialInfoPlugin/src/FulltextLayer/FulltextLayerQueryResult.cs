/*
 * Top-level shape of a layer query's JSON reply, as deserialized by
 * FulltextLayerQueryTask.ExecuteAndParse. Every member is nullable, so a reply missing a section
 * still parses with that member left null.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace WELNEVEL.SpatialInfoPlugin.FulltextLayer;


public class FulltextLayerQueryResult
{
    [JsonPropertyName("displayFieldName")]
    public string? DisplayFieldName { get; set; }

    [JsonPropertyName("fieldAliases")]
    public Dictionary<string, string>? FieldAliases { get; set; }

    [JsonPropertyName("geometryType")]
    public string? GeometryType { get; set; }

    [JsonPropertyName("spatialReference")]
    public FulltextLayerSpatialReference? SpatialReference { get; set; }

    [JsonPropertyName("fields")]
    public List<FulltextLayerFieldInfo>? Fields { get; set; }

    /// <summary>
    /// Kept in the order of the JSON array.
    /// </summary>
    [JsonPropertyName("features")]
    public List<FulltextLayerQueryFeature>? Features { get; set; }
}

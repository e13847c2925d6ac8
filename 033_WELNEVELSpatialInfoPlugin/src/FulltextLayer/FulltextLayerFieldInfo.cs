/*
 * One field description from a layer query's JSON reply, mapped by the lower-case JSON names;
 * missing values stay null.
 */
using System.Text.Json.Serialization;

namespace WELNEVEL.SpatialInfoPlugin.FulltextLayer;

public class FulltextLayerFieldInfo
{
    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("type")]
    public string? Type { get; set; }

    [JsonPropertyName("alias")]
    public string? Alias { get; set; }

    [JsonPropertyName("length")]
    public int? Length { get; set; }
}

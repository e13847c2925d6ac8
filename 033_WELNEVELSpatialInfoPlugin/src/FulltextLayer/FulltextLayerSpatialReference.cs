/*
 * Spatial reference of a layer query reply; IDs missing from the JSON deserialize as 0, not null.
 */
using System.Text.Json.Serialization;

namespace WELNEVEL.SpatialInfoPlugin.FulltextLayer;

public class FulltextLayerSpatialReference
{
    [JsonPropertyName("wkid")]
    public int Wkid { get; set; }

    [JsonPropertyName("latestWkid")]
    public int LatestWkid { get; set; }
}

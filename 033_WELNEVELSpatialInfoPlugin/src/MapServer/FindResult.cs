/*
 * Deserialization target for a map server find response, holding its results array.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WELNEVEL.SpatialInfoPlugin.MapServer;

public class FindResult
{
    [JsonPropertyName("results")]
    public List<FindResultItem> Results { get; set; }
}

/*
 * One feature of a layer query reply, with an attribute map and an untyped geometry object.
 */
using System.Text.Json.Serialization;
using WELNEVEL.SpatialInfoPlugin.Interfaces;

namespace WELNEVEL.SpatialInfoPlugin.FulltextLayer;

public class FulltextLayerQueryFeature : IMapServerFeature
{
    [JsonPropertyName("attributes")]
    public System.Collections.Generic.Dictionary<string, object>? Attributes { get; set; }

    [JsonPropertyName("geometry")]
    public object? Geometry { get; set; }

    /// <summary>
    /// Has no explicit JSON name, unlike the other two properties.
    /// </summary>
    public string? GeometryType { get; set; }
}

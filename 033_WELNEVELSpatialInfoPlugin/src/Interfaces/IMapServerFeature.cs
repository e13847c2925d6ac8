/*
 * Describes one map-server feature as an attribute dictionary, an untyped geometry object and a
 * geometry-type string.
 */
namespace WELNEVEL.SpatialInfoPlugin.Interfaces
{
    public interface IMapServerFeature
    {
        System.Collections.Generic.Dictionary<string, object> Attributes { get; set; }
        object Geometry { get; set; }
        string GeometryType { get; set; }
    }
}

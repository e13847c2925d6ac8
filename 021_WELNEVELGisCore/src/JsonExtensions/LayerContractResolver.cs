/*
 * Json.NET contract resolver that drops properties from every type it serializes. It drops any
 * property typed as a WPF Dispatcher or DependencyObjectType and any property whose name is on the
 * excluded list. Three further properties are dropped only on particular layer types, matched by
 * class name.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace WELNEVEL.GisCore.JsonExtensions;

/// <summary>
/// Serializes layer properties, skipping those that must not be serialized.
/// </summary>
public class LayerContractResolver : DefaultContractResolver
{
    /// <summary>
    /// The base call builds the default property list and the filter removes entries, so a property
    /// is serialized only if it passes every test. Name checks are exact and case-sensitive and
    /// apply to any type, not only layers. The last three conditions match the simple type name, so
    /// a subclass with another name keeps its Layers, LayerList or ChildLayers property.
    /// </summary>
    protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
    {
        return base.CreateProperties(type, memberSerialization)
            .Where(p =>
                p.PropertyType != typeof(System.Windows.Threading.Dispatcher)
                && p.PropertyType != typeof(System.Windows.DependencyObjectType)
                && !p.PropertyName.Equals("LayerInfo")
                && !p.PropertyName.Equals("AttributionTemplate")
                && !p.PropertyName.Equals("Renderer")
                && !p.PropertyName.Equals("IsInitialized")
                && !p.PropertyName.Equals("InitializationFailure")
                && !p.PropertyName.Equals("Graphics")
                && !p.PropertyName.Equals("TileInfo")
                && !p.PropertyName.Equals("Lods")
                && !p.PropertyName.Equals("MapTip")
                && !p.PropertyName.Equals("Map")
                && !p.PropertyName.Equals("PointDataSource")
                && !p.PropertyName.Equals("GraphicsSource")
                && !p.PropertyName.Equals("Clusterer")
                && !p.PropertyName.Equals("Graphics")
                && !p.PropertyName.Equals("SelectedGraphics")
                && !p.PropertyName.Equals("Credentials")
                && !p.PropertyName.Equals("SelectedGraphics")
                && !p.PropertyName.Equals("Token")
                && !p.PropertyName.Equals("IsUserChange")
                && !p.PropertyName.Equals("CancellationTokenSource")
                && !p.PropertyName.Equals("IsSealed")
                && !p.PropertyName.Equals("Capabilities")
                && !(type.Name.Equals("ArcGISTiledMapServiceLayerEx") && p.PropertyName.Equals("Layers"))
                && !(type.Name.Equals("WmsLayerEx") && p.PropertyName.Equals("LayerList"))
                && !(type.Name.Equals("ArcGISImageServiceGroupLayerEx") && p.PropertyName.Equals("ChildLayers"))
            ).ToList();
    }
}

/*
 * Lists the two configuration kinds, which Json.NET writes and reads by name rather than by
 * number.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace WELNEVEL.LayersManagerPlugin.LayerProperties.Model
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConfigurationType
    {
        Portal,
        Json
    }
}

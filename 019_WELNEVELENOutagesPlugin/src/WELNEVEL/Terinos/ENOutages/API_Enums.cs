using System.CodeDom.Compiler;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELNEVEL.Terinos.ENOutages
{
    // Completed by hand for the generated models: the enums travel as their names (numbers are read too).

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EpsgCodes { Sjtsk, Wgs84 }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CelekEnum { ENG, EZ }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TrendEnum { Stable, Up, Down }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DistributorEnum { Cez, Egd, Pre }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NapetovaHladinaEnum { NN, VN, VVN }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
    public class TokenDTO
    {
        [JsonProperty("token", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Token { get; set; }

        [JsonProperty("expires", Required = Required.Always)]
        public System.DateTime Expires { get; set; }
    }
}

/*
 * JSON shape of an ArcGIS token reply: token string, expiry value and SSL flag.
 */
using Newtonsoft.Json;

public class ArcGisTokenResponse
    {
        [JsonProperty("token")]
        public string Token { get; set; }
        
        [JsonProperty("expires")]
        public long Expires { get; set; }

        [JsonProperty("ssl")]
        public bool Ssl { get; set; }
    }

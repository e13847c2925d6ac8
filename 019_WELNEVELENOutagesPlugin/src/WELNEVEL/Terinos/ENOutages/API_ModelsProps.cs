using System.CodeDom.Compiler;
using Newtonsoft.Json;

namespace WELNEVEL.Terinos.ENOutages
{
    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class ErrorDTO 
	{
		[JsonProperty("exceptionMessage", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string ExceptionMessage { get; set; }

		[JsonProperty("innerExceptionMessage", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string InnerExceptionMessage { get; set; }

		[JsonProperty("message", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string Message { get; set; }

		[JsonProperty("stackTrace", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string StackTrace { get; set; }

		[JsonProperty("exceptionType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string ExceptionType { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static ErrorDTO FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorDTO>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
    public class DataResultDTO 
    {
		[JsonProperty("result", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string Result { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static DataResultDTO FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DataResultDTO>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class DataActualDTO 
	{
		[JsonProperty("isActual", Required = Required.Always)]
		public bool IsActual { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static DataActualDTO FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DataActualDTO>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class Kartogram 
	{
		[JsonProperty("kraj", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<UzemniAgregace> Kraj { get; set; }

		[JsonProperty("okres", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<UzemniAgregace> Okres { get; set; }

		[JsonProperty("orp", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<UzemniAgregace> Orp { get; set; }

		[JsonProperty("obec", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<UzemniAgregace> Obec { get; set; }

		[JsonProperty("castObce", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<UzemniAgregace> CastObce { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static Kartogram FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Kartogram>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class UzemniAgregace 
	{
		[JsonProperty("distribuceDVyp", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<int> DistribuceDVyp { get; set; }

		[JsonProperty("distribuceDObn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<int> DistribuceDObn { get; set; }

		[JsonProperty("ruianId", Required = Required.Always)]
		public long RuianId { get; set; }

		[JsonProperty("procVyp6H", Required = Required.Always)]
		public float ProcVyp6H { get; set; }

		[JsonProperty("procObn12H", Required = Required.Always)]
		public float ProcObn12H { get; set; }

		[JsonProperty("procVypCelk", Required = Required.Always)]
		public float ProcVypCelk { get; set; }

		[JsonProperty("pocetVyp", Required = Required.Always)]
		public int PocetVyp { get; set; }

		[JsonProperty("trendVyp1h", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public TrendEnum? TrendVyp1h { get; set; }

		[JsonProperty("trendVyp4h", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public TrendEnum? TrendVyp4h { get; set; }

		[JsonProperty("trendVyp12h", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public TrendEnum? TrendVyp12h { get; set; }

		[JsonProperty("trendVyp24h", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public TrendEnum? TrendVyp24h { get; set; }

		[JsonProperty("extrem", Required = Required.Always)]
		public bool Extrem { get; set; }

		[JsonProperty("title", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("lat", Required = Required.Always)]
		public double Lat { get; set; }

		[JsonProperty("lon", Required = Required.Always)]
		public double Lon { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static UzemniAgregace FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<UzemniAgregace>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class MistoLiteDTO 
	{
		[JsonProperty("id", Required = Required.Always)]
		public decimal Id { get; set; }

		[JsonProperty("x", Required = Required.Always)]
		public double X { get; set; }

		[JsonProperty("y", Required = Required.Always)]
		public double Y { get; set; }

		[JsonProperty("dVyp", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? DVyp { get; set; }

		[JsonProperty("dObn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? DObn { get; set; }

		[JsonProperty("extrem", Required = Required.Always)]
		public bool Extrem { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static MistoLiteDTO FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MistoLiteDTO>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class MistoDetailDTO 
	{
		[JsonProperty("id", Required = Required.Always)]
		public decimal Id { get; set; }

		[JsonProperty("y", Required = Required.Always)]
		public double Y { get; set; }

		[JsonProperty("x", Required = Required.Always)]
		public double X { get; set; }

		[JsonProperty("dVyp", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? DVyp { get; set; }

		[JsonProperty("dObn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? DObn { get; set; }

		[JsonProperty("adresaText", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string AdresaText { get; set; }

		[JsonProperty("extrem", Required = Required.Always)]
		public bool Extrem { get; set; }

		[JsonProperty("poruchaDto", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public PoruchaDTO PoruchaDto { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static MistoDetailDTO FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MistoDetailDTO>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class PoruchaDTO 
	{
		[JsonProperty("id", Required = Required.Always)]
		public int Id { get; set; }

		[JsonProperty("cisloPoruchy", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string CisloPoruchy { get; set; }

		[JsonProperty("distributor", Required = Required.Always)]
		public DistributorEnum Distributor { get; set; }

		[JsonProperty("napetovaHladina", Required = Required.Always)]
		public NapetovaHladinaEnum NapetovaHladina { get; set; }

		[JsonProperty("timeVyp", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.DateTime? TimeVyp { get; set; }

		[JsonProperty("timeEnd", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.DateTime? TimeEnd { get; set; }

		[JsonProperty("timeObn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public System.DateTime? TimeObn { get; set; }

		[JsonProperty("dobaTrvani", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? DobaTrvani { get; set; }

		[JsonProperty("celkDoba", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? CelkDoba { get; set; }

		[JsonProperty("closed", Required = Required.Always)]
		public bool Closed { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static PoruchaDTO FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PoruchaDTO>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class CsvDTO 
	{
        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string Data { get; set; }

		[JsonProperty("url", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static CsvDTO FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CsvDTO>(data);
        }
    }

    [GeneratedCode("NJsonSchema", "10.1.23.0 (Newtonsoft.Json v11.0.0.0)")]
	public class UmDTO 
	{
        [JsonProperty("distribuce", Required = Required.Always)]
		public int Distribuce { get; set; }

        [JsonProperty("idUzemi", Required = Required.Always)]
		public int IdUzemi { get; set; }

        [JsonProperty("pocet", Required = Required.Always)]
		public int Pocet { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static UmDTO FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<UmDTO>(data);
        }
    }
}

//------------------------------------------------------------------------------
// Completed by hand for the NSwag interface IClient: each operation "Controller_Action" is a GET of
// {BaseUrl}/api/{Controller}/{Action} with its arguments in the query (dates ISO 8601, enums by name,
// null arguments left out); the answer is JSON. Authorization comes from the HttpClient handed in.
//------------------------------------------------------------------------------

namespace WELNEVEL.Terinos.ENOutages
{
    using System = global::System;
    using Ct = global::System.Threading.CancellationToken;
    using Misto = global::System.Collections.Generic.ICollection<MistoDetailDTO>;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.6.2.0 (NJsonSchema v10.1.23.0 (Newtonsoft.Json v11.0.0.0))")]
    public partial class Client : IClient
    {
        private readonly System.Net.Http.HttpClient _httpClient;

        public Client(string baseUrl, System.Net.Http.HttpClient httpClient)
        {
            BaseUrl = baseUrl;
            _httpClient = httpClient;
        }

        public string BaseUrl { get; set; }

        public System.Threading.Tasks.Task<DataResultDTO> Data_UpdateDataAsync() => Data_UpdateDataAsync(Ct.None);
        public System.Threading.Tasks.Task<DataResultDTO> Data_UpdateDataAsync(Ct cancellationToken) =>
            GetAsync<DataResultDTO>("Data/UpdateData", cancellationToken);

        public System.Threading.Tasks.Task<DataActualDTO> Data_IsActualDataAsync(System.DateTime? lastUpdated) => Data_IsActualDataAsync(lastUpdated, Ct.None);
        public System.Threading.Tasks.Task<DataActualDTO> Data_IsActualDataAsync(System.DateTime? lastUpdated, Ct cancellationToken) =>
            GetAsync<DataActualDTO>("Data/IsActualData", cancellationToken, ("lastUpdated", lastUpdated));

        public System.Threading.Tasks.Task<Kartogram> Karto_GetKartogramByDateAsync(System.DateTime? date) => Karto_GetKartogramByDateAsync(date, Ct.None);
        public System.Threading.Tasks.Task<Kartogram> Karto_GetKartogramByDateAsync(System.DateTime? date, Ct cancellationToken) =>
            GetAsync<Kartogram>("Karto/GetKartogramByDate", cancellationToken, ("date", date));

        public System.Threading.Tasks.Task<System.Collections.Generic.ICollection<MistoLiteDTO>> Misto_GetMistoAsync(int? krajId, System.DateTime? date, EpsgCodes? code) => Misto_GetMistoAsync(krajId, date, code, Ct.None);
        public System.Threading.Tasks.Task<System.Collections.Generic.ICollection<MistoLiteDTO>> Misto_GetMistoAsync(int? krajId, System.DateTime? date, EpsgCodes? code, Ct cancellationToken) =>
            GetAsync<System.Collections.Generic.ICollection<MistoLiteDTO>>("Misto/GetMisto", cancellationToken, ("krajId", krajId), ("date", date), ("code", code));

        public System.Threading.Tasks.Task<Misto> Misto_GetMistoDetailByExtentAsync(double? xMin, double? yMin, double? xMax, double? yMax, System.DateTime? date, EpsgCodes? code) =>
            Misto_GetMistoDetailByExtentAsync(xMin, yMin, xMax, yMax, date, code, Ct.None);
        public System.Threading.Tasks.Task<Misto> Misto_GetMistoDetailByExtentAsync(double? xMin, double? yMin, double? xMax, double? yMax, System.DateTime? date, EpsgCodes? code, Ct cancellationToken) =>
            GetAsync<Misto>("Misto/GetMistoDetailByExtent", cancellationToken, ("xMin", xMin), ("yMin", yMin), ("xMax", xMax), ("yMax", yMax), ("date", date), ("code", code));

        public System.Threading.Tasks.Task<Misto> Misto_GetMistoByExtentAsync(double? xMin, double? yMin, double? xMax, double? yMax, System.DateTime? date, EpsgCodes? code) =>
            Misto_GetMistoByExtentAsync(xMin, yMin, xMax, yMax, date, code, Ct.None);
        public System.Threading.Tasks.Task<Misto> Misto_GetMistoByExtentAsync(double? xMin, double? yMin, double? xMax, double? yMax, System.DateTime? date, EpsgCodes? code, Ct cancellationToken) =>
            GetAsync<Misto>("Misto/GetMistoByExtent", cancellationToken, ("xMin", xMin), ("yMin", yMin), ("xMax", xMax), ("yMax", yMax), ("date", date), ("code", code));

        public System.Threading.Tasks.Task<CsvDTO> Misto_GetMistoCsvAsync(int? krajId, System.DateTime? date, EpsgCodes? code) => Misto_GetMistoCsvAsync(krajId, date, code, Ct.None);
        public System.Threading.Tasks.Task<CsvDTO> Misto_GetMistoCsvAsync(int? krajId, System.DateTime? date, EpsgCodes? code, Ct cancellationToken) =>
            GetAsync<CsvDTO>("Misto/GetMistoCsv", cancellationToken, ("krajId", krajId), ("date", date), ("code", code));

        public System.Threading.Tasks.Task<MistoDetailDTO> Misto_GetMistoDetailAsync(int id, System.DateTime? date, EpsgCodes? code) => Misto_GetMistoDetailAsync(id, date, code, Ct.None);
        public System.Threading.Tasks.Task<MistoDetailDTO> Misto_GetMistoDetailAsync(int id, System.DateTime? date, EpsgCodes? code, Ct cancellationToken) =>
            GetAsync<MistoDetailDTO>("Misto/GetMistoDetail", cancellationToken, ("id", id), ("date", date), ("code", code));

        public System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UmDTO>> Um_GetUzemiAsync(CelekEnum? celek) => Um_GetUzemiAsync(celek, Ct.None);
        public System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UmDTO>> Um_GetUzemiAsync(CelekEnum? celek, Ct cancellationToken) =>
            GetAsync<System.Collections.Generic.ICollection<UmDTO>>("Um/GetUzemi", cancellationToken, ("celek", celek));

        public System.Threading.Tasks.Task Test_TestAsync() => Test_TestAsync(Ct.None);
        public System.Threading.Tasks.Task Test_TestAsync(Ct cancellationToken) => GetAsync<object>("Test/Test", cancellationToken);

        public System.Threading.Tasks.Task<TokenDTO> Token_GetTokenAsync() => Token_GetTokenAsync(Ct.None);
        public System.Threading.Tasks.Task<TokenDTO> Token_GetTokenAsync(Ct cancellationToken) => GetAsync<TokenDTO>("Token/GetToken", cancellationToken);

        private async System.Threading.Tasks.Task<T> GetAsync<T>(string operation, Ct cancellationToken, params (string Name, object Value)[] query)
        {
            var url = new System.Text.StringBuilder(BaseUrl?.TrimEnd('/')).Append("/api/").Append(operation);
            var separator = '?';
            foreach (var (name, value) in query)
            {
                if (value == null) continue;
                var text = value is System.DateTime date ? date.ToString("o", System.Globalization.CultureInfo.InvariantCulture)
                    : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                url.Append(separator).Append(System.Uri.EscapeDataString(name)).Append('=').Append(System.Uri.EscapeDataString(text));
                separator = '&';
            }

            using var response = await _httpClient.GetAsync(url.ToString(), cancellationToken).ConfigureAwait(false);
            var body = response.Content == null ? null : await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new ApiException("A server side error occurred.", (int)response.StatusCode, body, null);
            try
            {
                return string.IsNullOrEmpty(body) ? default : Newtonsoft.Json.JsonConvert.DeserializeObject<T>(body);
            }
            catch (Newtonsoft.Json.JsonException exception)
            {
                throw new ApiException("Could not deserialize the response body.", (int)response.StatusCode, body, exception);
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.6.2.0 (NJsonSchema v10.1.23.0 (Newtonsoft.Json v11.0.0.0))")]
    public partial class ApiException : System.Exception
    {
        public ApiException(string message, int statusCode, string response, System.Exception innerException)
            : base(message + "\n\nStatus: " + statusCode, innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public int StatusCode { get; }

        public string Response { get; }
    }
}

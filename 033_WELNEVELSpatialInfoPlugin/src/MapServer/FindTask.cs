/*
 * Queries a map server's find operation over HTTP and turns the JSON reply into a FindResult.
 * ExecuteAndParse is the public entry point. It calls Execute, which builds the query through
 * BuildQueryString, sends one GET request with a new HttpClient and returns the raw body. Token is
 * read on every call, so changes to it apply to the next request.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace WELNEVEL.SpatialInfoPlugin.MapServer
{
    public class FindTask
    {
        public string Url { get; }

        /// <summary>
        /// Server token sent as the token parameter when set.
        /// </summary>
        public string Token { get; set; }

        public FindTask(string url)
        {
            Url = url;
        }

        private async Task<string> Execute(string searchText, string layers, string searchFields, bool contains, CancellationToken token)
        {
            using var httpClientHandler = new HttpClientHandler();

            using var client = new HttpClient(httpClientHandler);

            // Every request asks for JSON, geometries and spatial reference 5514. The contains
            // flag is sent as True or False.
            var parameters = new Dictionary<string, string>
            {
                { "f", "json" },
                { "searchText", searchText },
                { "layers", layers},
                { "sr", "5514"},
                { "contains", contains.ToString()},
                { "returnGeometry", "true"}
            };

            // Leaves out optional parameters that are null or empty instead of sending them blank.
            if (!string.IsNullOrEmpty(searchFields))
            {
                parameters.Add("searchFields", searchFields);
            }

            if (!string.IsNullOrEmpty(Token))
            {
                parameters.Add("token", Token);
            }

            var queryString = BuildQueryString(parameters);
            string requestUrl = $"{Url}/find?{queryString}";
            HttpResponseMessage response = await client.GetAsync(requestUrl, token);
            // Throws here on a non-success status, so no body is parsed.
            response.EnsureSuccessStatusCode();

            string responseStr = await response.Content.ReadAsStringAsync(token);
            return responseStr;
        }

        private static string BuildQueryString(Dictionary<string, string> parameters)
        {
            var queryString = new StringBuilder();
            foreach (var param in parameters)
            {
                // Percent-encodes both keys and values, so searchText "a b" becomes
                // searchText=a%20b. A null searchText or layers value makes EscapeDataString
                // throw.
                queryString.Append($"{Uri.EscapeDataString(param.Key)}={Uri.EscapeDataString(param.Value)}&");
            }

            // Trims the trailing ampersand left by the loop, giving for example
            // f=json&searchText=a%20b.
            return queryString.ToString().TrimEnd('&');
        }

        public async Task<FindResult> ExecuteAndParse(string searchText, string layers, string searchFields, bool contains, CancellationToken token)
        {
            string response = await Execute(searchText, layers, searchFields, contains, token);
            // Matches property names case-insensitively; the JsonPropertyName attributes already
            // fix the expected names.
            FindResult findResult = JsonSerializer.Deserialize<FindResult>(response, new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            });
            return findResult;
        }
    }
}

/*
 * Queries a map layer endpoint over HTTP and turns its JSON reply into a FulltextLayerQueryResult.
 * ExecuteAndParse calls Execute, which combines a fixed parameter set with the caller's where
 * clause and record count, adds the token when one is set, and sends a GET to Url + "/query". A
 * non-success status throws from EnsureSuccessStatusCode before any parsing happens.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;
using System.Text.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WELNEVEL.SpatialInfoPlugin.FulltextLayer;

public class FulltextLayerQueryTask
{

    public string Url { get; }

    /// <summary>
    /// Server token sent as the token parameter when set.
    /// </summary>
    public string Token { get; set; }

    public FulltextLayerQueryTask(string url)
    {
        Url = url;
    }


    /// <summary>
    /// Percent-escapes every key and value, joins each pair with '&amp;' and trims the trailing
    /// '&amp;'; for example {f=json, where=a = 1} gives "f=json&amp;where=a%20%3D%201".
    /// </summary>
    private static string BuildQueryString(Dictionary<string, string> parameters)
    {
        var queryString = new StringBuilder();
        foreach (var parameter in parameters)
        {
            queryString.Append($"{Uri.EscapeDataString(parameter.Key)}={Uri.EscapeDataString(parameter.Value)}&");
        }

        return queryString.ToString().TrimEnd('&');
    }

    private async Task<string> Execute(string whereClause, int count, CancellationToken token)
    {
        // A new handler and client are built on every call and are disposed together when the
        // client goes out of scope.
        var handler = new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyErrors) =>
            {
                // Accepts the server certificate only when there are no SSL policy errors.
                return sslPolicyErrors == SslPolicyErrors.None;
            }
        };
        using var client = new HttpClient(handler);

        var parameters = new Dictionary<string, string>
        {
            { "f", "json" },
            { "where", whereClause },
            { "outFields", "*" },
            { "outSR", "5514" }, 
            { "resultRecordCount", count.ToString() }, 
            { "returnGeometry", true.ToString().ToLower() }, 
        };
        if (!string.IsNullOrEmpty(Token))
        {
            parameters.Add("token", Token);
        }
        var queryUrl = Url + "/query?" + BuildQueryString(parameters);

        var response = await client.GetAsync(queryUrl,token);

        response.EnsureSuccessStatusCode();
        var jsonResponse = await response.Content.ReadAsStringAsync(token);
        return jsonResponse;
    }
 
    public async Task<FulltextLayerQueryResult?> ExecuteAndParse(string whereClause, int count,CancellationToken token)
    {
        var jsonResponse = await Execute(whereClause, count, token);

        // Names match case-insensitively; a body that is the JSON literal null yields null.
        var result = JsonSerializer.Deserialize<FulltextLayerQueryResult>(jsonResponse, new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true
        });
        return result;
    }
}

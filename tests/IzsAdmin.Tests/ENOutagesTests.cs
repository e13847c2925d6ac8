/*
 * Drives the ENOutages API client against an in-process loopback API configured with the user izs,
 * the password secret, a one-hour token lifetime and canned JSON for two paths. Api() builds a
 * fresh server for each test. ClientFor then sets an Authorization header on the HttpClient, so
 * every call a Client makes carries that scheme: Basic to get the token, and Bearer with that
 * token afterwards. The tests check what the client parses and also what the server recorded, one
 * entry per request in call order. The last test only builds the Model with null arguments and
 * switches it into detail mode.
 */
using System.Net.Http.Headers;
using System.Text;
using ENOutagesApiService;
using WELNEVEL.Terinos.ENOutages;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 019 power outages: the API client as the Model builds it (Basic for the token, then Bearer) against a loopback
/// replacement of the ENOutages API. The Model itself (token renewal timer, extent filter) needs the plugin's
/// properties, whose type does not load without WPF, nor do the map layers, tooltips and controls.
/// </summary>
public class ENOutagesTests
{
    /// <summary>
    /// The kraj level holds a single region and the other four levels are empty arrays, so
    /// Assert.Single on Kraj holds and trendVyp1h "Up" must map to TrendEnum.Up.
    /// </summary>
    const string Kartogram =
        "{\"kraj\":[{\"ruianId\":19,\"procVyp6H\":12.5,\"procObn12H\":3,\"procVypCelk\":30,\"pocetVyp\":7,\"trendVyp1h\":\"Up\"," +
        "\"extrem\":false,\"title\":\"Praha\",\"lat\":-1043000,\"lon\":-742000,\"distribuceDVyp\":[1,2,3,4,5,6]}],\"okres\":[],\"orp\":[],\"obec\":[],\"castObce\":[]}";

    /// <summary>
    /// There are three detail points, and only the first has a poruchaDto. That is why the test
    /// reads the distributor and voltage level from details.First().
    /// </summary>
    const string Details =
        "[{\"id\":1,\"x\":-742000,\"y\":-1043000,\"dVyp\":180,\"dObn\":240,\"extrem\":false,\"adresaText\":\"Praha 1\"," +
        "\"poruchaDto\":{\"id\":5,\"distributor\":\"Pre\",\"napetovaHladina\":\"NN\",\"closed\":false,\"timeVyp\":\"2025-01-01T10:00:00\"}}," +
        "{\"id\":2,\"x\":-742000,\"y\":-1043000,\"dVyp\":180,\"dObn\":240,\"extrem\":false}," +
        "{\"id\":3,\"x\":-741000,\"y\":-1042000,\"dVyp\":30,\"dObn\":240,\"extrem\":true}]";

    /// <summary>
    /// The header is a default request header, so one helper can give both the Basic client for the
    /// token and the Bearer client for the data calls.
    /// </summary>
    static Client ClientFor(ApiLoopbackService api, string scheme, string parameter)
    {
        var http = new HttpClient { BaseAddress = new Uri(api.Url) };
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(scheme, parameter);
        return new Client(api.Url, http);
    }

    static ApiLoopbackService Api() => new("izs", "secret", TimeSpan.FromHours(1), new Dictionary<string, string>
    {
        ["Karto/GetKartogramByDate"] = Kartogram,
        ["Misto/GetMistoDetailByExtent"] = Details
    });

    [Fact]
    public async Task Client_gets_a_token_with_Basic_then_reads_kartogram_and_details_with_Bearer()
    {
        using var api = Api();
        // The Basic parameter is the base64 of "user:password". With these credentials it matches
        // what Api() was configured with, so the token call succeeds.
        var basic = Convert.ToBase64String(Encoding.UTF8.GetBytes("izs:secret"));

        // Order matters here: the token is fetched first, and its Token string becomes the Bearer
        // parameter of the next client.
        var token = await ClientFor(api, "Basic", basic).Token_GetTokenAsync();
        var client = ClientFor(api, "Bearer", token.Token);
        var kartogram = await client.Karto_GetKartogramByDateAsync(null);
        // xMax is -740000.5 so the query shows the decimal point written as "." in the URL (see
        // the third recorded request).
        var details = await client.Misto_GetMistoDetailByExtentAsync(-750000, -1050000, -740000.5, -1040000, null, EpsgCodes.Sjtsk);

        Assert.Equal("token-1", token.Token);
        // A window of one minute on each side of the one-hour lifetime given to Api(), to allow
        // for clock drift during the test.
        Assert.InRange(token.Expires, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
        var kraj = Assert.Single(kartogram.Kraj);
        Assert.Equal((19L, 7, TrendEnum.Up, "Praha"), (kraj.RuianId, kraj.PocetVyp, kraj.TrendVyp1h, kraj.Title));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, kraj.DistribuceDVyp);
        Assert.Equal(3, details.Count);
        var porucha = details.First().PoruchaDto;
        Assert.Equal((DistributorEnum.Pre, NapetovaHladinaEnum.NN), (porucha.Distributor, porucha.NapetovaHladina));
        // Each recorded entry is the Authorization header, " | ", then the path with its query.
        // Index 0 is the token call.
        Assert.Equal($"Basic {basic} | /api/Token/GetToken", api.Requests[0]);
        Assert.Equal("Bearer token-1 | /api/Karto/GetKartogramByDate", api.Requests[1]);
        Assert.Equal("Bearer token-1 | /api/Misto/GetMistoDetailByExtent?xMin=-750000&yMin=-1050000&xMax=-740000.5&yMax=-1040000&code=Sjtsk", api.Requests[2]);
    }

    [Fact]
    public async Task Rejected_credentials_and_stale_tokens_fail_with_the_status()
    {
        using var api = Api();
        // The password differs from the one Api() knows, so the Basic call is refused with 401.
        var basic = Convert.ToBase64String(Encoding.UTF8.GetBytes("izs:wrong"));

        var refused = await Assert.ThrowsAsync<ApiException>(() => ClientFor(api, "Basic", basic).Token_GetTokenAsync());
        // The first token this server issues is token-1, so token-0 counts as stale and the data
        // call gets 401.
        var stale = await Assert.ThrowsAsync<ApiException>(() => ClientFor(api, "Bearer", "token-0").Karto_GetKartogramByDateAsync(null));

        Assert.Equal(401, refused.StatusCode);
        Assert.Equal(401, stale.StatusCode);
    }

    // Zoomed in to the detail band at start, before any region level was shown: detail mode comes on.
    [Fact]
    public void Detail_band_at_start_turns_detail_on()
    {
        // Both constructor arguments are null!, so this test depends on the constructor and
        // SetDetail never dereferencing them.
        var model = new WELNEVEL.ENOutagesPlugin.Model(null!, null!);

        model.SetDetail();

        Assert.True(model.ShowDetail);
    }
}

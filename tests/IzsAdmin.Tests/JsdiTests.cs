using System.Net;
using JsdiWfsService;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using WELNEVEL.JsdiPlugin;
using WELNEVEL.JsdiPlugin.DTOs;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 007 traffic information: the WFS download (WebRequestHelper) and the GeoJSON as the view model reads it,
/// against a loopback WFS. The filter that keeps the messages valid now and the clustered overlay live in
/// JsdiViewModel and MapVisualizer (a Dispatcher field, WPF dictionaries), which do not load here.
/// </summary>
public class JsdiTests
{
    static string Feature(string id, int fcode, DateTime from, DateTime to) =>
        $"{{\"type\":\"Feature\",\"id\":\"{id}\",\"geometry\":{{\"type\":\"Point\",\"coordinates\":[-742000.5,-1043000.25]}}," +
        $"\"properties\":{{\"msg_type\":\"UZR\",\"msg_mtime_tsta\":\"{from:yyyy-MM-ddTHH:mm:ssZ}\",\"msg_mtime_tsto\":\"{to:yyyy-MM-ddTHH:mm:ssZ}\"," +
        $"\"msg_mtxt\":\"Uzavírka\",\"upid\":\"3807657\",\"fcode_id\":\"{fcode}\",\"fcode\":\"44/Ud2a(2)/{fcode}\"}}}}";

    [Fact]
    public async Task Traffic_download_reads_the_messages_with_their_validity_in_local_time()
    {
        var now = DateTime.UtcNow;
        var json = $"{{\"type\":\"FeatureCollection\",\"totalFeatures\":2,\"features\":[{Feature("valid", 9, now.AddHours(-1), now.AddHours(1))}," +
                   $"{Feature("expired", 4, now.AddHours(-3), now.AddHours(-2))}]}}";
        using var wfs = new WfsLoopbackService(json);
        var url = wfs.Url + "services/pgs?SERVICE=WFS&REQUEST=GetFeature&TYPENAME=jsdi:msg&OUTPUTFORMAT=json&SRSNAME=EPSG:5514";

        var response = await new WebRequestHelper(NullLogger<WebRequestHelper>.Instance).GetDataAsync(url, string.Empty);
        var features = JsonConvert.DeserializeObject<JsdiFeatureCollectionDTO>(response).features;

        Assert.Equal("/services/pgs?SERVICE=WFS&REQUEST=GetFeature&TYPENAME=jsdi:msg&OUTPUTFORMAT=json&SRSNAME=EPSG:5514", Assert.Single(wfs.Requests));
        var valid = features.Single(f => f.id == "valid").properties;
        var expired = features.Single(f => f.id == "expired").properties;
        // The view model keeps a message when tsta <= DateTime.Now <= tsto: the feed's UTC times must be local by then.
        Assert.Equal(DateTimeKind.Local, valid.msg_mtime_tsta.Kind);
        Assert.True(valid.msg_mtime_tsta <= DateTime.Now && valid.msg_mtime_tsto >= DateTime.Now);
        Assert.True(expired.msg_mtime_tsto < DateTime.Now);
        Assert.Equal(new[] { -742000.5, -1043000.25 }, features[0].geometry.coordinates);
        Assert.Equal("Dopravní omezení", valid.Type);
        Assert.Equal("Nehody", expired.Type);
    }

    [Fact]
    public async Task Traffic_download_failure_gives_null_not_an_exception()
    {
        using var wfs = new WfsLoopbackService("{}", HttpStatusCode.InternalServerError);
        var helper = new WebRequestHelper(NullLogger<WebRequestHelper>.Instance);

        Assert.Null(await helper.GetDataAsync(wfs.Url, null));
        Assert.Null(await helper.GetDataAsync(null, null));
    }
}

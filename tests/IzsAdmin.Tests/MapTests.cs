/*
 * Checks the map's coordinate panel, extent history and ArcGIS Server token request without a map
 * view. PanelAt feeds CoordsViewModel a fixed S-JTSK cursor point and selects a system by id, and
 * the tests read the formatted LonOrX and LatOrY strings and their row numbers. MapModel's history
 * is driven by hand, with UpdateExtent and the left and right stacks called as the map's back and
 * forward commands call them. The token tests run the real request against TokenLoopbackService,
 * which records each request and answers from the posted form.
 */
using ArcGisTokenService;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.JalnoRio.Coords;
using WELNEVEL.JalnoRio.Model;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 037 map: the coordinates panel and the extent history; 006: the ArcGIS Server token request. The map views,
/// the map plugin and 026/032 are WPF controls or hold them, so they cannot load here.
/// </summary>
public class MapTests
{
    // Old Town Square, Prague, as in EsriUtilsTests.
    const double Lon = 14.42076, Lat = 50.08804;
    /// <summary>
    /// The same square in S-JTSK, with the negative values EPSG 5514 uses.
    /// </summary>
    const double SjtskX = -742835.929, SjtskY = -1042944.735;

    /// <summary>
    /// Position is set first, so choosing ActiveCoords formats a point the panel already holds;
    /// later tests switch systems on the same panel and get the same point again.
    /// </summary>
    static CoordsViewModel PanelAt(string system)
    {
        var panel = new CoordsViewModel();
        panel.SetPosition(new MapPoint(SjtskX, SjtskY, SpatialReference.Create(5514)));
        panel.ActiveCoords = panel.CoordsList.Single(c => c.Id == system);
        return panel;
    }

    [Fact]
    public void Coordinates_panel_shows_the_cursor_as_GEOREF_that_reads_back_to_the_point()
    {
        var panel = PanelAt("GEOREF");

        // GEOREF fills only LonOrX; decoding it back must land within 1e-4 degrees of Lon and Lat.
        Assert.Equal(string.Empty, panel.LatOrY);
        var lonLat = GeorefConverter.GeorefToWgs(panel.LonOrX);
        Assert.Equal(Lon, lonLat[0], 1e-4);
        Assert.Equal(Lat, lonLat[1], 1e-4);
    }

    [Fact]
    public void Coordinates_panel_formats_each_system_and_swaps_rows_for_latitude_first()
    {
        var panel = PanelAt("WGS(DMS)");
        Assert.StartsWith("50°05'", panel.LatOrY);
        Assert.EndsWith(" N", panel.LatOrY);
        Assert.StartsWith("14°25'", panel.LonOrX);
        // The latitude-first system puts LatOrY on row 0.
        Assert.Equal((0, 1), (panel.LatOrYRow, panel.LonOrXRow));

        panel.ActiveCoords = panel.CoordsList.Single(c => c.Id == "S-JTSK(X,Y)");
        // S-JTSK(X,Y) shows the values unsigned to one decimal, so -742835.929 becomes "742835.9",
        // and the rows swap.
        Assert.Equal(("742835.9", "1042944.7"), (panel.LatOrY, panel.LonOrX));
        Assert.Equal((1, 0), (panel.LatOrYRow, panel.LonOrXRow));

        panel.ActiveCoords = panel.CoordsList.Single(c => c.Id == "MGRS");
        Assert.StartsWith("33U VR 5856", panel.LonOrX);
    }

    /// <summary>
    /// Ostrava lies past 18° E, the edge between UTM zones 33 and 34, so both UTM and MGRS must
    /// start with 34U.
    /// </summary>
    [Fact]
    public void Coordinates_panel_gives_UTM_and_MGRS_east_of_18_degrees_in_zone_34()
    {
        // Ostrava, 18.26° E.
        var sjtsk = CoordinateConverter.Convert(new[] { 18.2625, 49.8209 });
        var panel = new CoordsViewModel();
        panel.SetPosition(new MapPoint(sjtsk[0], sjtsk[1], SpatialReference.Create(5514)));

        panel.ActiveCoords = panel.CoordsList.Single(c => c.Id == "UTM");
        var utm = panel.LonOrX.Split(' ');
        Assert.Equal("34U", utm[0]);
        // The panel's easting and northing are read back through EPSG 32634 (WGS 84 / UTM 34N) to
        // check they belong to zone 34.
        var lonLat = CoordinateConverter.Convert(new[] { double.Parse(utm[1]), double.Parse(utm[2]) },
            SpatialReference.Create(32634), SpatialReferences.Wgs84);
        Assert.Equal(18.2625, lonLat[0], 1e-4);

        panel.ActiveCoords = panel.CoordsList.Single(c => c.Id == "MGRS");
        Assert.StartsWith("34U", panel.LonOrX);
    }

    [Fact]
    public void Extent_history_goes_back_and_forward_and_a_new_move_drops_the_forward_steps()
    {
        // Extents closer than 150 m count as the same step.
        Envelope At(double x) => new(x * 10, 0, x * 10 + 500, 500);
        // At(x) starts at x * 10 metres, so At(100).XMin is 1000 and each step moves 1000 m, well
        // past the 150 m limit.
        var model = new MapModel();
        model.UpdateExtent(At(0));
        model.UpdateExtent(At(100));
        model.UpdateExtent(At(200));

        // Back, as the map's back command does it: the current extent goes to the forward stack.
        model.MapExtentRightPush(At(200));
        Assert.Equal(1000, model.MapExtentLeftPop().XMin);
        // The map reports the extent it was sent back to; that report must keep the forward stack.
        model.UpdateExtent(At(100));
        Assert.False(model.IsMapExtentRightStackEmpty);
        Assert.Equal(0, model.MapExtentLeftPeek().XMin);

        // Forward, then a move of the user's own, which leaves nothing to go forward to.
        model.MapExtentLeftPush(At(100));
        Assert.Equal(2000, model.MapExtentRightPop().XMin);
        model.UpdateExtent(At(200));
        model.MapExtentRightPush(At(300));
        // This extent differs from where the map was, so it counts as a new move and empties the
        // forward stack.
        model.UpdateExtent(At(300));
        Assert.True(model.IsMapExtentRightStackEmpty);
        Assert.Equal(2000, model.MapExtentLeftPeek().XMin);
    }

    [Fact]
    public async Task Token_request_posts_the_query_as_a_form_and_returns_the_token()
    {
        // Only a form whose username is izs gets a token, so a returned abc.123 shows the query
        // string was posted as the form body.
        using var service = new TokenLoopbackService(form =>
            form.GetValueOrDefault("username") == "izs" ? (200, "{\"token\":\"abc.123\",\"expires\":1700000000000,\"ssl\":false}") : (200, "{}"));

        var token = await ArcGisServerTokenManager.GetArcgisServerTokenAsync(
            $"{service.Url}arcgis/tokens/generateToken?username=izs&password=tajn%C3%A9&f=json");

        Assert.Equal("abc.123", token);
        var request = Assert.Single(service.Requests);
        Assert.Equal(("POST", "/arcgis/tokens/generateToken", "application/x-www-form-urlencoded"), (request.Method, request.Path, request.ContentType));
        // The percent-encoded %C3%A9 arrives decoded as UTF-8 "é".
        Assert.Equal("tajné", request.Form["password"]);
        Assert.Equal("json", request.Form["f"]);
    }

    [Theory]
    [InlineData(200, "{\"error\":{\"code\":400,\"message\":\"Unable to generate token.\"}}")]
    [InlineData(200, "<html>login</html>")]
    [InlineData(500, "{\"token\":\"x\"}")]
    public async Task Token_request_refused_or_unreadable_gives_null(int status, string json)
    {
        // An error object, a body that is not JSON, and HTTP 500 even with a token all give null.
        using var service = new TokenLoopbackService(_ => (status, json));

        Assert.Null(await ArcGisServerTokenManager.GetArcgisServerTokenAsync($"{service.Url}arcgis/tokens/generateToken?username=a&password=b"));
    }
}

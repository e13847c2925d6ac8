using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using WELNEVEL.GPPlugin.Models;
using WELNEVEL.StreetViewPlugin;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 005 street view and panorama URLs and 002 GP result parsing, on the paths that load without WPF. The GP jobs
/// themselves (GPElevationTask, GPVisibilityTask) need the map plugin and the WPF view model, and 008 routing needs
/// WPF types throughout (RouteMaptip, System.Windows.Media.Color in its properties), so neither is run here.
/// </summary>
public class StreetViewGPTests
{
    // Old Town Square, Prague, in S-JTSK (EPSG 5514) and WGS 84 (see EsriUtilsTests).
    static readonly MapPoint Point = new(-742835.929, -1042944.735, SpatialReference.Create(5514));
    const double Lon = 14.42076, Lat = 50.08804;

    static Dictionary<string, string> Query(string url) =>
        url[(url.IndexOf('?') + 1)..].Split('&').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);

    static IServiceProvider Services() => new ServiceCollection().BuildServiceProvider();

    [Fact]
    public void Street_view_url_for_a_point_carries_WGS84_location_heading_fov_and_the_key_only_when_given()
    {
        var viewModel = new GoogleStreetViewViewModel(Services(), NullLogger<GoogleStreetViewViewModel>.Instance);

        var query = Query(viewModel.GetStreetViewUrl(Point, 135, false, "KEY"));

        Assert.Equal("300x150", query["size"]);
        var location = query["location"].Split(',').Select(double.Parse).ToArray();
        Assert.Equal(Lat, location[0], 0.0001);
        Assert.Equal(Lon, location[1], 0.0001);
        Assert.Equal(("135", "0", "90", "KEY"), (query["heading"], query["pitch"], query["fov"], query["key"]));
        Assert.DoesNotContain("key", Query(viewModel.GetStreetViewUrl(Point, null, false, " ")).Keys);
    }

    [Fact]
    public void Panorama_url_turns_heading_and_fov_units_into_radians_and_leaves_the_yaw_to_the_service_without_an_angle()
    {
        var viewModel = new MapyCzPanoramaViewModel(Services(), NullLogger<MapyCzPanoramaViewModel>.Instance);

        var query = Query(viewModel.GetPanoramaUrl(Point, -90, false, "KEY"));

        Assert.Equal(Lon, double.Parse(query["lon"]), 0.0001);
        Assert.Equal(Lat, double.Parse(query["lat"]), 0.0001);
        Assert.Equal(3 * Math.PI / 2, double.Parse(query["yaw"]), 1e-9);   // -90 degrees is 270
        Assert.Equal(("0", "1.492", "KEY"), (query["pitch"], query["fov"], query["apikey"]));   // fov 3 units
        Assert.Equal(("400", "200"), (query["width"], query["height"]));

        viewModel.Fov = 50;                                                  // kept within 2..20: the narrowest view
        query = Query(viewModel.GetPanoramaUrl(Point, null, false, null));
        Assert.Equal(("auto", "0.16"), (query["yaw"], query["fov"]));
        Assert.DoesNotContain("apikey", query.Keys);
    }

    // One profile path as the result query returns it: vertices [x, y, z (height), m (distance)].
    const string ProfileJson = """
        { "features": [ { "attributes": { "OBJECTID": 1 }, "geometry": { "paths": [ [
            [0, 0, 100, 0], [20, 0, 100.3, 20.4], [40, 0, 101, 40.9], [60, 0, 105, 60], [80, 0, 102, 80.7]
        ] ] } } ] }
        """;

    [Fact]
    public void Profile_result_gives_chart_data_totals_min_max_markers_and_runs_split_where_the_slope_class_changes()
    {
        var result = JsonConvert.DeserializeObject<GPElevationObject>(ProfileJson);
        result.RefreshData(SpatialReference.Create(5514));

        Assert.Equal(["0", "20", "40", "60", "80"], result.GraphData.Select(p => p.Distance));
        Assert.Equal([100, 100, 101, 105, 102], result.GraphData.Select(p => p.Height));
        Assert.Equal((100, 105), (result.MinHeight, result.MaxHeight));
        Assert.Equal(5.0, result.TotalAscend, 9);
        Assert.Equal(3.0, result.TotalDescend, 9);

        // Segments: +0.3 (under half a metre: flat), +0.7 and +4 (ascending), -3 (descending). Adjacent runs share
        // their vertex. The graphics are the ascending, descending and flat lines, then the min and max markers.
        double[][] Xs(int graphic) => ((Polyline)result.Graphics[graphic].Geometry).Parts.Select(p => p.Points.Select(q => q.X).ToArray()).ToArray();
        Assert.Equal([[20, 40, 60]], Xs(0));
        Assert.Equal([[60, 80]], Xs(1));
        Assert.Equal([[0, 20]], Xs(2));
        Assert.Equal((0, 60), (((MapPoint)result.Graphics[3].Geometry).X, ((MapPoint)result.Graphics[4].Geometry).X));
        Assert.Equal(60, result.GetMapPoint(3).X);   // a chart bar's index finds its map point
    }

    [Fact]
    public void Profile_result_without_features_draws_nothing()
    {
        var result = JsonConvert.DeserializeObject<GPElevationObject>("""{ "features": [] }""");
        result.RefreshData(SpatialReference.Create(5514));

        Assert.Null(result.Graphics);
        Assert.Null(result.GraphData);
    }

    [Fact]
    public void Visibility_result_gives_one_polygon_a_feature_with_all_its_rings()
    {
        var result = JsonConvert.DeserializeObject<GPVisibilityObject>("""
            { "features": [
                { "geometry": { "rings": [ [[0,0,5],[0,10,5],[10,10,5],[0,0,5]], [[2,2],[2,4],[4,4],[2,2]] ] } },
                { "geometry": { "rings": [ [[20,20],[20,30],[30,30],[20,20]] ] } } ] }
            """);
        result.RefreshData(SpatialReference.Create(5514));

        Assert.Equal([2, 1], result.Graphics.Select(g => ((Polygon)g.Geometry).Parts.Count));
        Assert.Equal([2.0, 2, 4, 2], ((Polygon)result.Graphics[0].Geometry).Parts[1].Points.Select(p => p.X));   // the hole
    }
}

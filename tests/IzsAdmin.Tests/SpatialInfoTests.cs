/*
 * Exercises the address search paths against live endpoints: a PostgreSQL table for the full-text
 * clause built by PostgresFindAddressDAO, and MapServiceLoopbackService for the NIS IZS locator,
 * the map service find and the full-text layer query. Each loopback answers every request with one
 * fixed status and JSON body and records each request's path and query parameters. A test sends
 * one request, checks the parameters it was built with, then checks how the fixed answer was
 * parsed. SystemDataCollection is searched over plain in-memory records instead.
 */
using MapServiceLoopback;
using Npgsql;
using WELNEVEL.SpatialInfoPlugin.DAO;
using WELNEVEL.SpatialInfoPlugin.FulltextLayer;
using WELNEVEL.SpatialInfoPlugin.MapServer;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.SpatialInfoPlugin.Utils;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 033 address search against loopback map-service and NIS IZS endpoints. The database DAOs, FindAddress and the view
/// models hold WPF colours and brushes, so they cannot load here.
/// </summary>
public class SpatialInfoTests
{
    /// <summary>
    /// The database test needs a reachable PostgreSQL server; IZS_PG overrides the local default
    /// connection string.
    /// </summary>
    static readonly string Pg = Environment.GetEnvironmentVariable("IZS_PG")
        ?? "Host=127.0.0.1;Username=izs;Password=izs;Database=izs";

    // The clause the PostgreSQL address DAO hands to to_tsquery: words become prefixes, numbers match whole, and
    // without diacritics the text is folded to ASCII first.
    [Fact]
    public async Task Postgres_fulltext_clause_matches_word_prefixes_and_whole_numbers_on_a_real_table()
    {
        await using var connection = new NpgsqlConnection(Pg);
        await connection.OpenAsync();
        // A temporary table lives only for this session, so repeated runs start from the same four
        // rows; each row's tsvector is built with the server's default text search configuration.
        await using (var create = new NpgsqlCommand(
            "CREATE TEMP TABLE addr (name text, fts tsvector); " +
            "INSERT INTO addr VALUES ('Narodni trida 12 Praha', to_tsvector('Narodni trida 12 Praha')), " +
            "('Narodni 5 Brno', to_tsvector('Narodni 5 Brno')), ('Vodickova 12 Praha', to_tsvector('Vodickova 12 Praha')), " +
            "('Narodni trida 120 Praha', to_tsvector('Narodni trida 120 Praha'))", connection))
            await create.ExecuteNonQueryAsync();

        async Task<List<string>> Find(string text)
        {
            var clause = PostgresFindAddressDAO.ConvertToFulltextClause(PostgresFindAddressDAO.AdaptQueryText(text));
            // The clause goes in as a parameter and the names come back sorted, so the expected
            // lists can be compared in order.
            await using var query = new NpgsqlCommand("SELECT name FROM addr WHERE fts @@ to_tsquery(@q) ORDER BY name", connection);
            query.Parameters.AddWithValue("q", clause);
            var names = new List<string>();
            await using var reader = await query.ExecuteReaderAsync();
            while (await reader.ReadAsync())
                names.Add(reader.GetString(0));
            return names;
        }

        // Traced by the expected rows: the folded Národní and tř. match Narodni and trida, the
        // double space is tolerated, and 12 matches whole, so the 120 row and the Brno row drop
        // out.
        Assert.Equal(["Narodni trida 12 Praha"], await Find("Národní  tř. 12"));
        // A single fragment becomes a prefix, so all three Narodni rows match and Vodickova does
        // not.
        Assert.Equal(["Narodni 5 Brno", "Narodni trida 12 Praha", "Narodni trida 120 Praha"], await Find("nár"));
        // Numbers keep their exact form except that 7.0 becomes 7, words get the :* prefix marker,
        // and terms are joined by &.
        Assert.Equal("12.5 & 7 & ulice:*", PostgresFindAddressDAO.ConvertToFulltextClause("12.5 7.0 ulice"));
    }

    [Fact]
    public async Task NisIzs_geocode_sends_used_categories_and_region_and_maps_candidates()
    {
        using var nis = new MapServiceLoopbackService((_, _) => (200,
            """{"spatialReference":{"wkid":102067},"candidates":[{"address":"Praha 1, Národní 1","location":{"x":-743000.5,"y":-1043000.25,"spatialReference":{"wkid":102067}},"score":97,"attributes":{"obecKod":"554782"}}]}"""));
        // Only categories with IsUse set are sent, so 3 and 7 give searchCat 3,7 and 5 is left
        // out.
        var categories = new List<NisCategory> { new() { Id = 3, IsUse = true }, new() { Id = 5, IsUse = false }, new() { Id = 7, IsUse = true } };

        var results = await new NisIzsLocatorTask(nis.Url).GeocodeAsync("Národní", null, CancellationToken.None, categories, 19);

        var query = Assert.Single(nis.Requests).Query;
        Assert.Equal("/rest/findAddressCandidates", nis.Requests[0].Path);
        Assert.Equal("3,7", query["searchCat"]);
        Assert.Equal("19", query["krajKod"]);
        Assert.Equal("Národní", query["text"]);
        var candidate = Assert.Single(results);
        Assert.Equal("Praha 1, Národní 1", candidate.Label);
        Assert.Equal(97, candidate.Score);
        // The candidate keeps the coordinates and wkid of the response as they came, not converted
        // to 5514.
        Assert.Equal((-743000.5, -1043000.25, 102067), (candidate.DisplayLocation.X, candidate.DisplayLocation.Y, candidate.DisplayLocation.SpatialReference.Wkid));
        Assert.Equal("554782", candidate.Attributes["obecKod"].ToString());
    }

    [Fact]
    public async Task NisIzs_error_status_throws_and_no_region_sends_no_krajKod()
    {
        using var nis = new MapServiceLoopbackService((_, _) => (500, "{}"));

        // A 500 answer surfaces as HttpRequestException rather than as an empty result.
        await Assert.ThrowsAsync<HttpRequestException>(() =>
            new NisIzsLocatorTask(nis.Url).GeocodeAsync("x", null, CancellationToken.None, [], null));
        // The request is still recorded; with a null region krajKod is left off entirely, and an
        // empty category list sends searchCat as an empty string.
        Assert.False(nis.Requests[0].Query.ContainsKey("krajKod"));
        Assert.Equal("", nis.Requests[0].Query["searchCat"]);
    }

    [Fact]
    public async Task MapService_find_asks_in_5514_and_parses_hits()
    {
        using var server = new MapServiceLoopbackService((_, _) => (200,
            """{"results":[{"layerId":2,"layerName":"Obce","displayFieldName":"NAZEV","foundFieldName":"NAZEV","value":"Kolín","attributes":{"NAZEV":"Kolín","KOD":null},"geometryType":"esriGeometryPoint","geometry":{"x":-680000,"y":-1060000}}]}"""));

        var result = await new FindTask(server.Url).ExecuteAndParse("Kol", "2", "", true, CancellationToken.None);

        var (path, query) = Assert.Single(server.Requests);
        Assert.Equal("/rest/find", path);
        // sr is fixed at 5514 whatever the answer's geometry; contains is the bool's ToString,
        // hence True, while returnGeometry is sent as lowercase true.
        Assert.Equal(("Kol", "2", "5514", "True", "true"), (query["searchText"], query["layers"], query["sr"], query["contains"], query["returnGeometry"]));
        // The empty search-fields argument and the unset token are omitted rather than sent empty.
        Assert.False(query.ContainsKey("searchFields") || query.ContainsKey("token"));
        var hit = Assert.Single(result.Results);
        Assert.Equal(("Obce", "Kolín", "esriGeometryPoint"), (hit.LayerName, hit.Value, hit.GeometryType));
        Assert.Null(hit.Attributes["KOD"]);
    }

    // A find hit's raw geometry as FindAddressViewModel converts it: each path and each ring stays a part of its own.
    [Fact]
    public async Task MapService_find_hit_with_two_paths_or_rings_keeps_each_as_a_part()
    {
        // Two hits: a polyline with two disjoint paths and a polygon whose second ring lies inside
        // the first.
        using var server = new MapServiceLoopbackService((_, _) => (200,
            """{"results":[{"layerId":1,"layerName":"Silnice","value":"D1","attributes":{},"geometryType":"esriGeometryPolyline","geometry":{"paths":[[[0,0],[1,0]],[[5,5],[6,5]]]}},""" +
            """{"layerId":3,"layerName":"Areály","value":"A","attributes":{},"geometryType":"esriGeometryPolygon","geometry":{"rings":[[[0,0],[0,9],[9,9],[0,0]],[[1,1],[2,1],[2,2],[1,1]]]}}]}"""));

        var hits = (await new FindTask(server.Url).ExecuteAndParse("D", "1,3", "", true, CancellationToken.None)).Results;

        var line = (Esri.ArcGISRuntime.Geometry.Polyline)GeometryConverter.GetGeometry(hits[0].Geometry, hits[0].GeometryType);
        var area = (Esri.ArcGISRuntime.Geometry.Polygon)GeometryConverter.GetGeometry(hits[1].Geometry, hits[1].GeometryType);
        Assert.Equal((2, 2), (line.Parts.Count, area.Parts.Count));
        // The second part starts where the second path does, at (5, 5), so the paths were not
        // joined into one.
        Assert.Equal((5.0, 5.0), (line.Parts[1].StartPoint.X, line.Parts[1].StartPoint.Y));
    }

    // Another plugin's items searched by property paths: one without coordinates is left out, and no address path
    // means no address.
    [Fact]
    public async Task System_data_search_leaves_out_items_without_coordinates()
    {
        // The paths are read off each item by property name, Location.X through the nested record;
        // the second item's null coordinates give it no location to return.
        var collection = new SystemDataCollection(new[] { new Item("Kolín 1", new Loc(-680000, -1060000)), new Item("Kolín 2", new Loc(null, null)) })
            { SearchPath = "Name", XPath = "Location.X", YPath = "Location.Y" };

        var found = Assert.Single(await collection.FindAsync("kolín", false));

        // No address path is set, so the label stays null while the coordinates come from the X
        // and Y paths.
        Assert.Equal((-680000.0, -1060000.0, null), (found.Location.X, found.Location.Y, found.Label));
    }

    record Loc(double? X, double? Y);
    record Item(string Name, Loc Location);

    [Fact]
    public async Task FulltextLayer_query_sends_where_and_count_and_parses_features()
    {
        using var server = new MapServiceLoopbackService((_, _) => (200,
            """{"displayFieldName":"adresa","geometryType":"esriGeometryPoint","spatialReference":{"wkid":5514},"fields":[{"name":"adresa","alias":"Adresa","type":"esriFieldTypeString"}],"features":[{"attributes":{"adresa":"Kolín 12"},"geometry":{"x":-680000,"y":-1060000}}]}"""));

        var result = await new FulltextLayerQueryTask(server.Url) { Token = "tk1" }.ExecuteAndParse("fts @@ to_tsquery('kolin')", 25, CancellationToken.None);

        var (path, query) = Assert.Single(server.Requests);
        Assert.Equal("/rest/query", path);
        // The where text and record count pass through unchanged; outSR 5514 and outFields * are
        // added by the task.
        Assert.Equal(("fts @@ to_tsquery('kolin')", "25", "5514", "*"), (query["where"], query["resultRecordCount"], query["outSR"], query["outFields"]));
        // Setting Token adds it to the query, unlike the find task above, where it was left unset.
        Assert.Equal("tk1", query["token"]);
        Assert.Equal(5514, result!.SpatialReference!.Wkid);
        Assert.Equal("Kolín 12", Assert.Single(result.Features!).Attributes!["adresa"].ToString());
    }
}

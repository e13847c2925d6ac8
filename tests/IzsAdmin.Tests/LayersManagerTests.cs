/*
 * Runs DBLayerLoader against live PostgreSQL with PostGIS and a MySQL-protocol server. xUnit makes
 * a new instance for every test, calling InitializeAsync before it and DisposeAsync after it. Each
 * test therefore creates its own randomly named table in both databases, fills it with the same
 * three rows, and drops both tables afterwards, so tests never share rows. Layer builds the common
 * SqlLayerEx settings, and each test adds the database type and any extra columns it needs. The
 * connection strings come from environment variables, falling back to local defaults.
 */
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.CatalogModel.Model;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.LayersManagerPlugin;
using Microsoft.Extensions.Logging.Abstractions;
using MySql.Data.MySqlClient;
using Npgsql;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;
using WELNEVEL.LayersManagerPlugin.DBLayers;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// The DB point layers of the layer manager (009): DBLayerLoader against the PostgreSQL/PostGIS and MariaDB that .ci/run
/// starts. Only the paths that read rows run here: the test selects (TestAsync, TestSQLAsync) report an empty table or a
/// failing statement in a message box in the same method, which needs WPF. What else the layer manager, the catalog (035) and the configuration loader (036) do — the
/// layer trees, the portal, the ArcGIS Server and WMS loaders (their classes hold the dispatcher and windows), the .ctg
/// files (their model holds WPF values) and the .izsn files (the properties manager opens windows) — cannot load here.
/// </summary>
public class LayersManagerTests : IAsyncLifetime
{
    /// <summary>
    /// IZS_PG and IZS_MYSQL, when set, replace the default connection strings shown here.
    /// </summary>
    static readonly string Pg = Environment.GetEnvironmentVariable("IZS_PG")
        ?? "Host=127.0.0.1;Username=izs;Password=izs;Database=izs";
    static readonly string MySql = Environment.GetEnvironmentVariable("IZS_MYSQL")
        ?? "Server=127.0.0.1;User ID=izs;Password=izs;Database=izs";

    // S-JTSK (EPSG 5514) points: two in the extent below, one far outside it.
    static readonly (int Id, double X, double Y, string Name, double Angle, string Kind)[] Rows =
    [
        (1, -740000, -1040000, "Hydrant A", 45, "Square"),
        (2, -741000, -1041000, "Hydrant B", 0, "Circle"),
        (3, -600000, -1200000, "Daleko", 0, "Circle")
    ];

    /// <summary>
    /// X runs from -745000 to -735000 and Y from -1045000 to -1035000. Row 1 (-740000, -1040000)
    /// and row 2 (-741000, -1041000) fall inside; row 3 (-600000, -1200000) does not.
    /// </summary>
    static readonly Envelope Extent = new(-745000, -1045000, -735000, -1035000, SpatialReference.Create(5514));

    /// <summary>
    /// Eight hex characters from a new Guid give each test instance its own table name. Since the
    /// name is interpolated straight into the SQL, hex digits keep it a plain identifier.
    /// </summary>
    readonly string _table = "dblayer_" + Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// ??= sets the shared static logger factory only when nothing has set it yet, so any factory
    /// set earlier is kept.
    /// </summary>
    public LayersManagerTests() => ApplicationLogging.LoggerFactory ??= NullLoggerFactory.Instance;

    public async Task InitializeAsync()
    {
        await using (var pg = new NpgsqlConnection(Pg))
        {
            await pg.OpenAsync();
            // IF NOT EXISTS lets repeated runs on the same database pass. The extension has to
            // exist before the geometry column below can be declared.
            await new NpgsqlCommand("CREATE EXTENSION IF NOT EXISTS postgis", pg).ExecuteNonQueryAsync();
            await new NpgsqlCommand($"CREATE TABLE {_table} (id int, x double precision, y double precision, name text, " +
                                    "angle double precision, kind text, geom geometry(Point, 5514))", pg).ExecuteNonQueryAsync();
            foreach (var r in Rows)
            {
                // geom is built from the same x and y with SRID 5514, so the shape column and the
                // coordinate columns describe the same point.
                var insert = new NpgsqlCommand($"INSERT INTO {_table} VALUES (@id, @x, @y, @name, @angle, @kind, ST_SetSRID(ST_MakePoint(@x, @y), 5514))", pg);
                insert.Parameters.AddWithValue("id", r.Id);
                insert.Parameters.AddWithValue("x", r.X);
                insert.Parameters.AddWithValue("y", r.Y);
                insert.Parameters.AddWithValue("name", r.Name);
                insert.Parameters.AddWithValue("angle", r.Angle);
                insert.Parameters.AddWithValue("kind", r.Kind);
                await insert.ExecuteNonQueryAsync();
            }
        }

        await using var my = new MySqlConnection(MySql);
        await my.OpenAsync();
        // The MySQL table has no angle, kind or geometry columns, so the MySQL tests use only the
        // x and y columns and the name.
        await new MySqlCommand($"CREATE TABLE {_table} (id int, x double, y double, name varchar(50))", my).ExecuteNonQueryAsync();
        foreach (var r in Rows)
        {
            var insert = new MySqlCommand($"INSERT INTO {_table} VALUES (@id, @x, @y, @name)", my);
            insert.Parameters.AddWithValue("@id", r.Id);
            insert.Parameters.AddWithValue("@x", r.X);
            insert.Parameters.AddWithValue("@y", r.Y);
            insert.Parameters.AddWithValue("@name", r.Name);
            await insert.ExecuteNonQueryAsync();
        }
    }

    public async Task DisposeAsync()
    {
        // The PostgreSQL connection is in its own block so it is closed before the MySQL one is
        // opened.
        await using (var pg = new NpgsqlConnection(Pg))
        {
            await pg.OpenAsync();
            await new NpgsqlCommand($"DROP TABLE IF EXISTS {_table}", pg).ExecuteNonQueryAsync();
        }

        await using var my = new MySqlConnection(MySql);
        await my.OpenAsync();
        await new MySqlCommand($"DROP TABLE IF EXISTS {_table}", my).ExecuteNonQueryAsync();
    }

    /// <summary>
    /// The map tip template "{name}{#NL}#{name}" gives "Hydrant A\r\n#Hydrant A" for row 1: {name}
    /// is replaced, {#NL} becomes CRLF, and the bare # stays. MaxCountElement 100 is above the row
    /// count, so it never cuts the result.
    /// </summary>
    SqlLayerEx Layer(SQLDBType dbType, string connectionString) => new()
    {
        ConnectionString = connectionString,
        TableName = _table,
        XAttribute = "x",
        YAttribute = "y",
        DbType = dbType,
        DbEpsgCode = EPSGCodes.SJTSK,
        AttributesList = ["name"],
        MapTipTemplate = "{name}{#NL}#{name}",
        MaxCountElement = 100
    };

    [Fact]
    public async Task Postgres_points_inside_the_extent_come_with_their_map_tips()
    {
        var layer = Layer(SQLDBType.POSTGRES, Pg);
        // Only the PostgreSQL layer gets a shape column; the MySQL test relies on the x and y
        // columns alone.
        layer.ShapeAttribute = "geom";

        var points = await DBLayerLoader.GetValuesAsync(layer, Extent);

        Assert.Equal(new[] { "Hydrant A\r\n#Hydrant A", "Hydrant B\r\n#Hydrant B" }, points.Select(p => p.MaptipResult).OrderBy(t => t));
        Assert.Contains(points, p => p.X == -740000 && p.Y == -1040000);
    }

    [Fact]
    public async Task Columns_of_a_table_are_listed_for_the_catalog()
    {
        // The columns can come back in any order, so the test sorts them before comparing.
        var columns = await DBLayerLoader.GetColumnsForTable(Pg, _table, SQLDBType.POSTGRES);

        Assert.Equal(new[] { "angle", "geom", "id", "kind", "name", "x", "y" }, columns.OrderBy(c => c));
    }

    [Fact]
    public async Task MySql_filters_the_extent_by_the_coordinate_columns()
    {
        var points = await DBLayerLoader.GetValuesAsync(Layer(SQLDBType.MYSQL, MySql), Extent);

        Assert.Equal(new[] { "Hydrant A\r\n#Hydrant A", "Hydrant B\r\n#Hydrant B" }, points.Select(p => p.MaptipResult).OrderBy(t => t));
    }

    [Fact]
    public async Task Rotation_and_symbol_columns_come_before_the_map_tip_columns()
    {
        var layer = Layer(SQLDBType.PostgreSQL, Pg);
        layer.AngleAttribute = "angle";
        layer.SymbolTypeAttribute = "kind";
        // The extra condition keeps only row 1, so Single holds and its angle 45 and kind "Square"
        // are read from the rotation and symbol columns.
        layer.AddWhere = "id = 1";

        var point = Assert.Single(await DBLayerLoader.GetAllValuesAsync(layer));

        Assert.Equal(45, point.Angle);
        Assert.Equal("Square", point.SymbolValue);
        Assert.Equal("Hydrant A\r\n#Hydrant A", point.MaptipResult);
    }

    [Fact]
    public async Task All_values_are_limited_to_the_most_rows_asked_for()
    {
        var layer = Layer(SQLDBType.PostgreSQL, Pg);
        // With a limit of 2 the three PostgreSQL rows give 2. The MySQL layer keeps the limit of
        // 100 and returns all 3, including the far row, because GetAllValuesAsync takes no extent.
        layer.MaxCountElement = 2;

        Assert.Equal(2, (await DBLayerLoader.GetAllValuesAsync(layer)).Count());
        Assert.Equal(3, (await DBLayerLoader.GetAllValuesAsync(Layer(SQLDBType.MySQL, MySql))).Count());
    }
}

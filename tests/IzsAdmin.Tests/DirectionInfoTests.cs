using Microsoft.Extensions.Logging.Abstractions;
using Npgsql;
using WELNEVEL.DirectionInfoPlugin.DAO;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.DirectionInfoPlugin.Models.Enums;
using WELNEVEL.GisCore.LogHelpers;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 014 directions from a database: DirectionDbLoader on PostGIS (IZS_PG).
/// </summary>
public class DirectionInfoTests
{
    static readonly string Pg = Environment.GetEnvironmentVariable("IZS_PG")
        ?? "Host=127.0.0.1;Username=izs;Password=izs;Database=izs";

    public DirectionInfoTests() => ApplicationLogging.LoggerFactory ??= NullLoggerFactory.Instance;

    static async Task<string> CreateTargetsAsync()
    {
        var table = "direction_targets_" + Guid.NewGuid().ToString("N")[..8];
        await using var connection = new NpgsqlConnection(Pg);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(
            $"CREATE TABLE {table} (x double precision, y double precision, kind text, shape geometry(Point, 5514)); " +
            $"INSERT INTO {table} (x, y, kind) VALUES (-3000, -1000, 'a'), (-1500, -1000, 'a'), (-1000, -1200, 'b'), " +
            $"(-1000, -3000, 'a'), (-1000, -1000.5, 'a'), (-50000, -1000, 'a'); " +
            $"UPDATE {table} SET shape = ST_SetSRID(ST_MakePoint(x, y), 5514)", connection);
        await command.ExecuteNonQueryAsync();
        return table;
    }

    static Direction NewDirection(string table) => new(null, null, null)
    {
        ConnectionString = Pg, TableName = table, XAttribute = "x", YAttribute = "y", ShapeAttribute = "shape",
        DbType = SqlDbType.PostgreSQL, DBEpsgCode = EpsgCodes.SJTSK, MaxDistance = 5, MaxCount = 3,
        XString = "-1000", YString = "-1000"
    };

    [Fact]
    public async Task Postgres_returns_the_nearest_targets_within_the_distance_in_order()
    {
        var direction = NewDirection(await CreateTargetsAsync());

        var points = await DirectionDbLoader.GetValuesAsync(direction);

        Assert.Equal(new[] { (-1000d, -1000.5d), (-1000d, -1200d), (-1500d, -1000d) }, points.Select(p => (p.X, p.Y)));

        // The extra condition narrows the rows; the 50 km point stays out of the 5 km radius.
        direction.AddWhere = "kind = 'a'";
        direction.MaxCount = 10;
        points = await DirectionDbLoader.GetValuesAsync(direction);
        Assert.Equal(new[] { -1000.5d, -1000d, -1000d, -3000d }, points.Select(p => p.Y));
    }

    [Fact]
    public async Task Postgres_load_all_takes_every_row_up_to_the_database_limit()
    {
        var direction = NewDirection(await CreateTargetsAsync());
        direction.DatabaseMaxCount = 4;

        Assert.Equal(4, (await DirectionDbLoader.GetAllValuesAsync(direction)).Count);

        direction.DatabaseMaxCount = 100;
        direction.AddWhere = "kind = 'b'";
        var points = await DirectionDbLoader.GetAllValuesAsync(direction);
        Assert.Equal((-1000d, -1200d), (points.Single().X, points.Single().Y));
    }

    [Fact]
    public async Task Unparsable_coordinates_or_a_failing_query_give_null()
    {
        var direction = NewDirection(await CreateTargetsAsync());
        direction.XString = "12,5";
        Assert.Null(await DirectionDbLoader.GetValuesAsync(direction));

        direction.XString = "-1000";
        direction.TableName = "no_such_table";
        Assert.Null(await DirectionDbLoader.GetValuesAsync(direction));
    }
}

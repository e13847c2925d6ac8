/*
 * Runs integration tests of the two Simple database helpers against live PostgreSQL and MariaDB
 * servers. Each test builds a helper from a connection string and calls ExecuteReader with a
 * statement and an optional parameter dictionary. It then checks the rows, which come back as a
 * list of object arrays in column order with SQL NULL as DBNull. Failure is reported by a null
 * result plus LastError rather than by an exception.
 */
using Microsoft.Extensions.Logging.Abstractions;
using MySql.Data.MySqlClient;
using Npgsql;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.LogHelpers;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// The Simple helpers against the PostgreSQL and MariaDB that .ci/run starts (IZS_PG, IZS_MYSQL).
/// </summary>
public class DbHelperTests
{
    /// <summary>
    /// A set variable replaces the whole connection string; the fallback only serves a local server
    /// with the izs database.
    /// </summary>
    static readonly string Pg = Environment.GetEnvironmentVariable("IZS_PG")
        ?? "Host=127.0.0.1;Username=izs;Password=izs;Database=izs";
    static readonly string MySql = Environment.GetEnvironmentVariable("IZS_MYSQL")
        ?? "Server=127.0.0.1;User ID=izs;Password=izs;Database=izs";

    // The program sets the factory at start; the helpers' constructors need it.
    public DbHelperTests() => ApplicationLogging.LoggerFactory ??= NullLoggerFactory.Instance;

    [Fact]
    public async Task Postgres_returns_rows_with_nulls_as_DBNull()
    {
        // The VALUES list yields one int column and one text column, so row 0 must equal {1, "a"}
        // element by element and the NULL in row 1 must arrive as DBNull.Value.
        var rows = await new SimplePostresDbHelper(Pg)
            .ExecuteReader("SELECT * FROM (VALUES (1, 'a'), (2, NULL)) AS t(id, name) ORDER BY id");

        Assert.Equal(2, rows.Count);
        Assert.Equal(new object[] { 1, "a" }, rows[0]);
        Assert.Equal(new object[] { 2, DBNull.Value }, rows[1]);
    }

    [Fact]
    public async Task Postgres_filters_rows_by_parameter_value()
    {
        // The dictionary key carries the @ prefix used in the statement; with @max = 2 the rows 1
        // and 2 pass the filter and 3 is dropped.
        var rows = await new SimplePostresDbHelper(Pg).ExecuteReader(
            "SELECT id FROM (VALUES (1), (2), (3)) AS t(id) WHERE id <= @max ORDER BY id",
            new Dictionary<string, object> { ["@max"] = 2 });

        Assert.Equal(new[] { 1, 2 }, rows.Select(r => (int)r[0]));
    }

    [Fact]
    public async Task Postgres_bad_statement_returns_null_and_LastError_until_next_call()
    {
        var helper = new SimplePostresDbHelper(Pg);

        // A missing table gives null instead of throwing, and the provider's own exception type is
        // kept in LastError.
        Assert.Null(await helper.ExecuteReader("SELECT * FROM no_such_table"));
        Assert.IsType<PostgresException>(helper.LastError);

        // A later successful call clears LastError, so it only ever describes the most recent
        // call.
        Assert.NotNull(await helper.ExecuteReader("SELECT 1"));
        Assert.Null(helper.LastError);
    }

    [Fact]
    public async Task MySql_returns_rows_filtered_by_parameter()
    {
        var rows = await new SimpleMySQLDbHelper(MySql).ExecuteReader(
            "SELECT id, name FROM (SELECT 1 AS id, 'a' AS name UNION ALL SELECT 2, NULL UNION ALL SELECT 3, 'c') t " +
            "WHERE id <= @max ORDER BY id", new Dictionary<string, object> { ["@max"] = 2 });

        Assert.Equal(2, rows.Count);
        // Convert.ToInt32 accepts whatever integer type MySQL returns for the literal column,
        // where the PostgreSQL test casts directly to int.
        Assert.Equal(new[] { 1, 2 }, rows.Select(r => Convert.ToInt32(r[0])));
        Assert.Equal("a", rows[0][1]);
        Assert.Equal(DBNull.Value, rows[1][1]);
    }

    [Fact]
    public async Task MySql_bad_statement_returns_null_and_LastError()
    {
        var helper = new SimpleMySQLDbHelper(MySql);

        Assert.Null(await helper.ExecuteReader("SELECT * FROM no_such_table"));
        Assert.IsType<MySqlException>(helper.LastError);
    }
}

/*
 * A process-wide singleton configures the shared OracleDbHelper connection and probes it with
 * count queries. InitDb sets the connection string and SQL-logging flag and then sets
 * IsDbConnected by querying DUAL, and the table probes reuse the same query path.
 */
#region

using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.LogHelpers;

#endregion

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

public class DaoHelper
{
    private static readonly object SyncRoot = new();

    private static readonly Regex SafeTableName = new(@"^[A-Za-z0-9_$#@.]+$");

    /// <summary>
    /// This field is static but is assigned only in the private constructor, so it is set from the
    /// first read of Instance.
    /// </summary>
    private static ILogger<DaoHelper> Logger;
    private static volatile DaoHelper _instance;

    private DaoHelper()
    {
        Logger = ApplicationLogging.CreateLogger<DaoHelper>();
    }

    public bool IsDbConnected { get; private set; }

    public static DaoHelper Instance
    {
        get
        {
            // The volatile field plus a second check inside the lock ensure that only one instance
            // is created when threads race.
            if (_instance == null)
                lock (SyncRoot)
                {
                    if (_instance == null) _instance = new DaoHelper();
                }

            return _instance;
        }
    }

    public async Task InitDb(string connectionString, bool isSqlLogEnabled)
    {
        OracleDbHelper.IsSqlLogEnabled = isSqlLogEnabled;
        OracleDbHelper.ConnString = connectionString;
        IsDbConnected = false;
        if (!string.IsNullOrEmpty(OracleDbHelper.ConnString)) IsDbConnected = await TestIsDbConnected();
    }

    public async Task<Dictionary<string, bool>> TestSelectTablesAsync(Dictionary<string, string> tables)
    {
        var results = new Dictionary<string, bool>();
        foreach (var table in tables) results.Add(table.Key, await TestSelect(table.Value) > 0);
        return results;
    }

    /// <summary>
    /// count(*) yields exactly one row, so the counted rows give 1 when the query runs. The result
    /// is 0 when the name fails the pattern or the query throws, and it is not the table's row
    /// count.
    /// </summary>
    public Task<int> TestSelect(string tableName)
    {
        var cmdText = "select count(*) from " + tableName;
        return Task.Factory.StartNew(() =>
        {
            if (string.IsNullOrEmpty(tableName) || !SafeTableName.IsMatch(tableName))
            {
                Logger.LogError("Invalid table name");
                return 0;
            }

            try
            {
                using (var cmd = OracleDbHelper.GetTextCommand(cmdText))
                {
                    var retValue = 0;
                    using (var dataReader = OracleDbHelper.ExecuteReader(cmd))
                    {
                        while (dataReader.Read()) retValue++;
                        dataReader.Close();
                    }

                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return 0;
            }
        });
    }

    private async Task<bool> TestIsDbConnected()
    {
        // Password or pwd values are masked case-insensitively before logging: "User
        // Id=a;Password=x" is logged as "User Id=a;Password=***".
        Logger.LogInformation("Con str=" +
                              Regex.Replace(OracleDbHelper.ConnString ?? string.Empty,
                                  @"(?i)(password|pwd)\s*=[^;]*", "$1=***"));
        if (!OracleDbHelper.IsConnectionStringNotEmpty) return false;

        var retValue = await TestSelect("DUAL");
        IsDbConnected = retValue > 0;
        return IsDbConnected;
    }
}

/*
 * Runs a text query against PostgreSQL through Npgsql on a background task, reading every row into
 * a list of column values. Each call opens its own connection from the stored connection string
 * and closes it before the task ends. Errors are logged, saved in LastError and turned into a null
 * result.
 */
using Microsoft.Extensions.Logging;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using WELNEVEL.GisCore.LogHelpers;

namespace WELNEVEL.GisCore.DbHelpers
{
    public class SimplePostresDbHelper
    {
        private readonly string _connectionString;
        private readonly ILogger<SimplePostresDbHelper> _logger;
        /// <summary>
        /// Stays null until a call fails.
        /// </summary>
        private Exception _lastError;
        public Exception LastError => _lastError;

        public SimplePostresDbHelper(string connectionString)
        {
            _connectionString = connectionString;
            _logger = ApplicationLogging.CreateLogger<SimplePostresDbHelper>();
        }

        /// <summary>
        /// As in the other helpers, the dictionary maps parameter names to parameter values.
        /// </summary>
        public Task<List<List<object>>?> ExecuteReader(string text, Dictionary<string, object>? parametersDict = null)
        {
            // Cleared synchronously before the task starts, so a failure from an earlier call is
            // gone as soon as a new call begins.
            _lastError = null;
            return Task.Factory.StartNew(() =>
            {
                List<List<object>> resultList = new List<List<object>>();
                try
                {
                    using (NpgsqlConnection connection = new NpgsqlConnection(_connectionString))
                    {
                        connection.Open();
                        // No CommandTimeout is set here, so the Npgsql default timeout applies,
                        // unlike the other helpers, which set 0 for no limit.
                        using (var command = new NpgsqlCommand(text, connection))
                        {
                            if (parametersDict != null)
                            {
                                foreach (var key in parametersDict.Keys)
                                {
                                    // AddWithValue infers the database type from the runtime type
                                    // of each value.
                                    command.Parameters.AddWithValue(key, parametersDict[key]);
                                }
                            }

                            using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                            {
                                while (reader.Read())
                                {
                                    var lineList = new List<object>();
                                    // Each row is copied column by column, and SQL NULLs arrive as
                                    // DBNull.Value. For example, 2 rows of 4 columns give 2 lists
                                    // of 4 values.
                                    for (int i = 0; i < reader.FieldCount; i++)
                                    {
                                        lineList.Add(reader.GetValue(i));
                                    }
                                    resultList.Add(lineList);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, ex.Message);
                    _lastError = ex;

                    return null;
                }

                return resultList;
            });

        }
    }
}

/*
 * Executes a text query against MySQL on a background task and buffers the whole result as rows of
 * column values. The connection string comes from the constructor, and each call uses a fresh
 * connection that is closed before the task completes. Any exception while opening, binding or
 * reading is logged, kept in LastError and reported as a null result, so the task itself completes
 * normally.
 */
using Microsoft.Extensions.Logging;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using WELNEVEL.GisCore.LogHelpers;

namespace WELNEVEL.GisCore.DbHelpers
{
    public class SimpleMySQLDbHelper
    {
        ILogger<SimpleMySQLDbHelper> _logger;
        private readonly string _connectionString;

        /// <summary>
        /// Reset to null at the start of every ExecuteReader call and set only by a failing call,
        /// so it describes the most recent call once that call's task has finished.
        /// </summary>
        Exception _lastError = null;
        public Exception LastError => _lastError;

        public SimpleMySQLDbHelper(string connectionString)
        {
            _logger = ApplicationLogging.CreateLogger<SimpleMySQLDbHelper>();
            _connectionString = connectionString;
        }
        /// <summary>
        /// The dictionary maps parameter names to values; null means no parameters. A successful
        /// query with no rows returns an empty list, and a failure returns null.
        /// </summary>
        public Task<List<List<object>>> ExecuteReader(string text, Dictionary<string, object> parametersDict = null)
        {
            _lastError = null;
            {
                return Task.Factory.StartNew(() =>
                {
                    List<List<object>> resultList = new List<List<object>>();
                    try
                    {
                        using (MySqlConnection connection = new MySqlConnection(_connectionString))
                        {
                            connection.Open();
                            // A CommandTimeout of 0 removes the client-side time limit, so a slow
                            // query keeps the worker thread busy until the server answers.
                            using (var command = new MySqlCommand
                            {
                                CommandType = CommandType.Text,
                                CommandText = text,
                                CommandTimeout = 0,
                                Connection = connection
                            })
                            {
                                if (parametersDict != null)
                                {
                                    foreach (var key in parametersDict.Keys)
                                    {
                                        var parameter = command.CreateParameter();
                                        parameter.ParameterName = key;
                                        parameter.Value = parametersDict[key];
                                        command.Parameters.Add(parameter);
                                    }
                                }

                                using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                                {
                                    // Each row gets a new inner list holding FieldCount values;
                                    // SQL NULLs are stored as DBNull.Value.
                                    while (reader.Read())
                                    {
                                        var lineList = new List<object>();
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
}

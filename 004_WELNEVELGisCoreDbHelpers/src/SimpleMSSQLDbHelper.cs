/*
 * Runs one text query against SQL Server on a background task and copies every row into memory as
 * a list of column values. Each call opens and closes its own connection from the connection
 * string given to the constructor. Failures are logged, stored in LastError and turned into a null
 * result, so a caller can tell an error (null) from a query that returned no rows (an empty list).
 */
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using WELNEVEL.GisCore.LogHelpers;

namespace WELNEVEL.GisCore.DbHelpers
{
    public class SimpleMSSQLDbHelper
    {
        private readonly string _connectionString;
        private readonly ILogger<SimpleMSSQLDbHelper> _logger;

        public SimpleMSSQLDbHelper(string connectionString)
        {
            _connectionString = connectionString;
            _logger = ApplicationLogging.CreateLogger<SimpleMSSQLDbHelper>();
        }

        /// <summary>
        /// Cleared at the start of each ExecuteReader call and set only when that call's task
        /// fails, so read it after awaiting the task; calls running at the same time on one
        /// instance share this field.
        /// </summary>
        Exception _lastError = null;
        public Exception LastError => _lastError;
        /// <summary>
        /// Example: a query returning 2 rows of 3 columns yields a list of 2 inner lists of 3
        /// values each, in column order; SQL NULLs come back as DBNull.Value. Each dictionary key
        /// becomes a parameter name as given, so it must match the name used in text.
        /// </summary>
        public Task<List<List<object>>?> ExecuteReader(string text, Dictionary<string, object>? parametersDict = null)
        {
            _lastError = null;
            return Task.Factory.StartNew(() =>
            {
                List<List<object>> resultList = new List<List<object>>();
                try
                {
                    using (SqlConnection connection = new SqlConnection(_connectionString))
                    {
                        connection.Open();
                        using (var command = new SqlCommand
                        {
                            CommandType = CommandType.Text,
                            CommandText = text,
                            CommandTimeout = 0,
                            Connection = connection
                        })
                        {
                            // A null dictionary runs the query with no parameters.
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

                            // CloseConnection closes the connection when the reader is disposed;
                            // the outer using disposes it again, which is harmless.
                            using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                            {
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

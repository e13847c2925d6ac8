/*
 * Runs a text query against Oracle on a background task and buffers every row as a list of column
 * values. Failures are logged, kept in LastError and returned as null. The constructor rewrites
 * the connection string so that a maximum pool size of 100 becomes 2, which caps the pooled
 * connections for that string. Parameters are bound by name rather than position.
 */
using Microsoft.Extensions.Logging;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using WELNEVEL.GisCore.LogHelpers;

namespace WELNEVEL.GisCore.DbHelpers
{
    public class SimpleOracleDbHelper
    {
        ILogger<SimpleOracleDbHelper> _logger;
        private readonly string _connectionString;
        Exception _lastError = null;
        public Exception LastError => _lastError;

        /// <summary>
        /// When the parsed Max Pool Size equals this value, the constructor replaces it with
        /// myDefaultPoolSize.
        /// </summary>
        private int oracleDefaultPoolSize = 100;
        private int myDefaultPoolSize = 2;
        public SimpleOracleDbHelper(string connectionString)
        {
            _logger = ApplicationLogging.CreateLogger<SimpleOracleDbHelper>();

            // For a blank string the constructor only records an error and leaves
            // _connectionString null. The next ExecuteReader call clears that error, so check
            // LastError right after construction.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                _lastError = new Exception("connection string is null or white space");
                return;
            }

            OracleConnectionStringBuilder connectionStringBuilder = new OracleConnectionStringBuilder(connectionString);

            // Example: a string that sets no Max Pool Size parses as 100, the ODP.NET default, and
            // is rebuilt with Max Pool Size=2; "Max Pool Size=50" is kept as written. An explicit
            // 100 is also rewritten to 2.
            if(connectionStringBuilder.MaxPoolSize == oracleDefaultPoolSize)
            {
                connectionStringBuilder.MaxPoolSize = myDefaultPoolSize;

                _connectionString = connectionStringBuilder.ToString();
            }
            else
            {
                _connectionString = connectionString;
            }
        }

        public Task<List<List<object>>?> ExecuteReader(string text, Dictionary<string, object>? parametersDict = null)
        {
            _lastError = null;
            return Task.Factory.StartNew(() =>
            {
                List<List<object>> resultList = new List<List<object>>();
                try
                {
                    using (OracleConnection connection = new OracleConnection(_connectionString))
                    {
                        connection.Open();
                        // BindByName makes ODP.NET match parameters by name. Without it,
                        // parameters bind by position, and the dictionary's order would decide
                        // which value fills which placeholder.
                        using (var command = new OracleCommand
                        {
                            CommandType = CommandType.Text,
                            CommandText = text,
                            CommandTimeout = 0,
                            BindByName = true,
                            Connection = connection
                        })
                        {
                            if (parametersDict != null)
                            {
                                foreach (var key in parametersDict.Keys)
                                {
                                    // The key becomes the parameter name; the Oracle type is
                                    // inferred from the value.
                                    command.Parameters.Add(key, parametersDict[key]);
                                }
                            }

                            // CloseConnection closes the connection when the reader is disposed. A
                            // query with no rows leaves resultList empty, not null.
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

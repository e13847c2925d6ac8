/*
 * Provides static access to an Oracle database. Callers build a command with GetStoredProcCommand
 * or GetTextCommand, then pass it to one Execute method, which attaches a connection and runs it.
 * The Execute methods return a scalar, a reader, a DataSet or an affected-row count. Every
 * connection opened here comes from OpenNewDatabaseConnection and the process-wide ConnString, so
 * ConnString must be set before the first Execute call. ExecuteScalar and ExecuteNonQuery can
 * reuse a caller's connection and transaction; otherwise they open their own connection and
 * dispose it in finally.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace WELNEVEL.GisCore.DbHelpers
{
    public  static class OracleDbHelper
    {
        private static TimeSpan _longRunningQueryTime = TimeSpan.FromSeconds(30);
        public static TimeSpan LongRunningQueryTime
        {
            set { _longRunningQueryTime = value; }
            get { return _longRunningQueryTime; }
        }

        static OracleDbHelper()
        {
            IsSqlLogEnabled = false;
        }

        /// <summary>
        /// A CommandTimeout of 0 makes the provider wait without a client-side limit, so a long
        /// procedure is never cut off. The command has no connection yet; whichever Execute method
        /// receives it assigns one.
        /// </summary>
        public static OracleCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new OracleCommand
            {
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                CommandTimeout = 0
            };
        }

        /// <summary>
        /// Same as GetStoredProcCommand except CommandType.Text, so CommandText is sent as a SQL
        /// statement and any values go through command.Parameters.
        /// </summary>
        public static OracleCommand GetTextCommand(string sqlText)
        {
            return new OracleCommand
            {
                CommandType = CommandType.Text,
                CommandText = sqlText,
                CommandTimeout = 0
            };
        }

        /// <summary>
        /// Opens and disposes its own connection and runs without a transaction.
        /// </summary>
        public static object ExecuteScalar(OracleCommand command)
        {
            return ExecuteScalar(command, null, null);
        }

        public static object ExecuteScalar(OracleCommand command, OracleConnection connection)
        {
            return ExecuteScalar(command, connection, null);
        }

        /// <summary>
        /// Shared worker for both ExecuteScalar overloads. The using block disposes the command in
        /// every case, so the command cannot be run again after this call. A caller-supplied
        /// connection is left open, while a connection opened here is disposed in finally even when
        /// the query throws. The result is the first column of the first row.
        /// </summary>
        private static object ExecuteScalar(OracleCommand command, OracleConnection connection, OracleTransaction transaction)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Records ownership so that finally disposes only a connection this method opened
            // itself.
            bool internalConnection = false;
            if (connection == null)
            {
                connection = OpenNewDatabaseConnection();
                internalConnection = true;
            }

            try
            {
                using (command)
                {
                    command.Connection = connection;

                    // A null transaction leaves command.Transaction as it was; a non-null one must
                    // belong to the same connection.
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    LogSql(command);

                    var startTime = DateTime.Now;
                    object result = command.ExecuteScalar();

                    LogLongRunningQuery(startTime, command);

                    return result;
                }
            }
            finally
            {
                if (internalConnection)
                {
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// The connection opened here is not disposed by this method.
        /// CommandBehavior.CloseConnection ties it to the returned reader, so the caller must
        /// dispose the reader to close the connection. The command is not disposed either.
        /// </summary>
        public static OracleDataReader ExecuteReader(OracleCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            command.Connection = OpenNewDatabaseConnection();

            LogSql(command);

            var startTime = DateTime.Now;
            var result = command.ExecuteReader(CommandBehavior.CloseConnection);

            LogLongRunningQuery(startTime, command);

            return result;
        }

        /// <summary>
        /// Fill loads every result set of the command into its own DataTable before the connection
        /// and command are disposed, so the returned DataSet is usable after the connection is
        /// gone.
        /// </summary>
        public static DataSet ExecuteDataSet(OracleCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            using (var connection = OpenNewDatabaseConnection())
            {
                using (command)
                {
                    command.Connection = connection;

                    LogSql(command);

                    using (OracleDataAdapter adapter = new OracleDataAdapter(command))
                    {
                        var dataSet = new DataSet();

                        var startTime = DateTime.Now;

                        adapter.Fill(dataSet);

                        LogLongRunningQuery(startTime, command);

                        return dataSet;
                    }

                }
            }
        }

        /// <summary>
        /// Opens and disposes its own connection and runs without a transaction.
        /// </summary>
        public static int ExecuteNonQuery(OracleCommand command)
        {
            return ExecuteNonQuery(command, null, null);
        }

        /// <summary>
        /// Unlike ExecuteScalar, this does not dispose the command, so the caller keeps ownership
        /// of it and may run it again. A supplied connection stays open, and a connection opened
        /// here is disposed in finally even on failure.
        /// </summary>
        public static int ExecuteNonQuery(OracleCommand command, OracleConnection connection, OracleTransaction transaction)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            bool internalConnection = false;
            if (connection == null)
            {
                connection = OpenNewDatabaseConnection();
                internalConnection = true;
            }

            try
            {
                command.Connection = connection;

                if (transaction != null)
                {
                    command.Transaction = transaction;
                }

                LogSql(command);

                var startTime = DateTime.Now;
                int result = command.ExecuteNonQuery();

                LogLongRunningQuery(startTime, command);

                return result;
            }
            finally
            {
                if (internalConnection)
                {
                    connection.Dispose();
                }
            }
        }

        private static void LogSql(OracleCommand command)
        {
        }

        private static string GetQueryLogString(OracleCommand command)
        {
            var parameterString = "";

            if (command.Parameters != null && command.Parameters.Count > 0)
            {
                StringBuilder parametersBuilder = new StringBuilder();
                parametersBuilder.Append(" (");

                foreach (OracleParameter parameter in command.Parameters)
                {
                    if (parametersBuilder.Length > 2)
                    {
                        parametersBuilder.Append(", ");
                    }

                    parametersBuilder.AppendFormat("{0}={1}", parameter.ParameterName, parameter.Value);
                }

                parametersBuilder.Append(")");

                parameterString = parametersBuilder.ToString();
            }

            return string.Format("{0}{1}", command.CommandText, parameterString);
        }

        private static void LogLongRunningQuery(DateTime startTime, OracleCommand command)
        {
        }

        /// <summary>
        /// Each call returns a new, already opened connection that the caller must dispose. It
        /// throws when ConnString is null or empty.
        /// </summary>
        public static OracleConnection OpenNewDatabaseConnection()
        {
            if (!IsConnectionStringNotEmpty)
            {
                throw new ArgumentNullException("Connection String is not initialized");
            }

            OracleConnection connection = new OracleConnection(ConnString);
            connection.Open();

            return connection;
        }

        /// <summary>
        /// Shared by every connection this class opens; changing it affects only connections opened
        /// afterwards.
        /// </summary>
        public static string ConnString { set; get; }
        public static bool IsSqlLogEnabled { set; get; }

        public static bool IsConnectionStringNotEmpty
        {
            get
            {
                return !string.IsNullOrEmpty(ConnString);
            }
        }
    }
}

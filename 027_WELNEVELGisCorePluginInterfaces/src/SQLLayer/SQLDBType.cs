namespace WELNEVEL.GisCore.PluginInterfaces.SQLLayer
{
	/// <summary>
	/// Typ připojené databáze
	/// </summary>
	public enum SQLDBType
	{
		/// <summary>
		/// Databáze Oracle
		/// </summary>
		Oracle,
		/// <summary>
		/// Databáze Sql Server
		/// </summary>
		MSSQL,
		/// <summary>
		/// Databáze Postgres
		/// </summary>
		PostgreSQL,
		/// <summary>
		/// Databáze MySql
		/// </summary>
		MySQL,
		/// <summary>
		/// Typ databáze zatím nezvolen
		/// </summary>
		Unknown,

		// Names the parts use for the types above.
		ORACLE = Oracle,
		MssqlNetSqlclient = MSSQL,
		POSTGRES = PostgreSQL, Postgres = PostgreSQL, NpgsqlPostgreSql = PostgreSQL,
		MYSQL = MySQL, MySql = MySQL, MysqlConnectorNet = MySQL
	}
}

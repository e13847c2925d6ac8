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
		MySQL
	}
}

/*
 * Routes database-layer operations to one of four per-database DAO objects, chosen by the layer's
 * DbType. Every method switches on DbType, awaits the matching DAO call and returns its result. A
 * type with no case gets a default of false or null, not an exception. The DAOs are built once in
 * the static constructor and shared by every call.
 */
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.LayersManagerPlugin.DBLayers.DAO;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;
using Envelope = Esri.ArcGISRuntime.Geometry.Envelope;
using SQLDBType = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.SQLDBType;
using System.Collections.Generic;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;

namespace WELNEVEL.LayersManagerPlugin.DBLayers;
/// <summary>
/// Nácitáni DB vrstvy
/// </summary>
public static class DBLayerLoader
{
   /// <summary>
   /// One DAO per supported database, created once by the static constructor and reused for all
   /// layers of that type.
   /// </summary>
   private static readonly OracleDBLayerDAO _oracleDbLayerDAO;
   private static readonly PostgresDBLayerDAO _postrgesDbLayerDAO;
   private static readonly MSSQLDBLayerDAO _mssqlDbLayerDAO;
   private static readonly MySQLDBLayerDAO _mysqlDbLayerDao;
   /// <summary>
   /// Inicializace loaderu
   /// </summary>
   static DBLayerLoader()
   {
      _oracleDbLayerDAO = new OracleDBLayerDAO();
      _postrgesDbLayerDAO = new PostgresDBLayerDAO();
      _mssqlDbLayerDAO = new MSSQLDBLayerDAO();
      _mysqlDbLayerDao = new MySQLDBLayerDAO();
   }

   /// <summary>
   /// Returns the DAO's TestSelectAsync result; an unhandled DbType gives false without reaching
   /// any DAO.
   /// </summary>
   public static async Task<bool> TestAsync(ISQLLayer sqlLayer)
   {
      switch (sqlLayer.DbType)
      {
         case SQLDBType.ORACLE:
            return await _oracleDbLayerDAO.TestSelectAsync(sqlLayer);
         case SQLDBType.MSSQL:
            return await _mssqlDbLayerDAO.TestSelectAsync(sqlLayer);
         case SQLDBType.POSTGRES:
            return await _postrgesDbLayerDAO.TestSelectAsync(sqlLayer);
         case SQLDBType.MYSQL:  
            return await _mysqlDbLayerDao.TestSelectAsync(sqlLayer);
      }
      return false;
   }
   /// <summary>
   /// Same dispatch as TestAsync, but takes a SqlLayerProp and calls TestSelectSQLAsync.
   /// </summary>
   public static async Task<bool> TestSQLAsync(SqlLayerProp sqlLayerProp)
   {
      switch (sqlLayerProp.DbType)
      {
         case SQLDBType.ORACLE:
            return await _oracleDbLayerDAO.TestSelectSQLAsync(sqlLayerProp);
         case SQLDBType.MSSQL:
            return await _mssqlDbLayerDAO.TestSelectSQLAsync(sqlLayerProp);
         case SQLDBType.POSTGRES:
            return await _postrgesDbLayerDAO.TestSelectSQLAsync(sqlLayerProp);
         case SQLDBType.MYSQL:
            return await _mysqlDbLayerDao.TestSelectSQLAsync(sqlLayerProp);
      }
      return false;
   }


   /// <summary>
   /// Fetches the layer's objects for the given map extent. It returns null, not an empty list,
   /// when DbType has no case, so callers must check for null.
   /// </summary>
   public static async Task<List<DbObject>> GetValuesAsync(SqlLayerEx sqlLayer, Envelope extent)
   {
      switch (sqlLayer.DbType)
      {
         case SQLDBType.ORACLE:
            return await _oracleDbLayerDAO.GetObjectsAsync(sqlLayer, extent);
         case SQLDBType.MSSQL:
            return await _mssqlDbLayerDAO.GetObjectsAsync(sqlLayer, extent);
         case SQLDBType.POSTGRES:
            return await _postrgesDbLayerDAO.GetObjectsAsync(sqlLayer, extent);
         case SQLDBType.MYSQL:
            return await _mysqlDbLayerDao.GetObjectsAsync(sqlLayer, extent);
      }
      return null;

   }

   /// <summary>
   /// Like GetValuesAsync but without an extent, delegating to GetAllObjectsAsync; it also returns
   /// null for an unhandled DbType.
   /// </summary>
   public static async Task<IEnumerable<DbObject>> GetAllValuesAsync(SqlLayerEx sqlLayerEx)
   {
      
      switch (sqlLayerEx.DbType)
      {
         case SQLDBType.ORACLE:
            return await _oracleDbLayerDAO.GetAllObjectsAsync(sqlLayerEx);
         case SQLDBType.MSSQL:
            return await _mssqlDbLayerDAO.GetAllObjectsAsync(sqlLayerEx);
         case SQLDBType.POSTGRES:
            return await _postrgesDbLayerDAO.GetAllObjectsAsync(sqlLayerEx);
         case SQLDBType.MYSQL:
            return await _mysqlDbLayerDao.GetAllObjectsAsync(sqlLayerEx);
      }
      return null;
   }

   /// <summary>
   /// Only Oracle, MSSQL and Postgres have a case here, so any other DbType, MYSQL included,
   /// returns null rather than a column list.
   /// </summary>
   public static async Task<List<string>> GetColumns(ISQLLayer sqlLayer)
   {
      switch (sqlLayer.DbType)
      {
         case SQLDBType.ORACLE:
            return await _oracleDbLayerDAO.GetColumnsAsync(sqlLayer);
         case SQLDBType.MSSQL:
            return await _mssqlDbLayerDAO.GetColumnsAsync(sqlLayer);
         case SQLDBType.POSTGRES:
            return await _postrgesDbLayerDAO.GetColumnsAsync(sqlLayer);
      }
      return null;
   }

   /// <summary>
   /// Wraps the arguments in a temporary SQLLayer with only the connection string, table name and
   /// type set, then reuses GetColumns, so the same null rule applies.
   /// </summary>
   public static async Task<List<string>> GetColumnsForTable(string connectionString, string tableName, SQLDBType dbType)
   {
      return await GetColumns(new SQLLayer() { ConnectionString = connectionString, TableName = tableName, DbType = dbType });
   }
}

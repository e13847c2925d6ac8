/*
 * Sends reads and connection tests for a configured SQL source to the data-access object that
 * matches its database type: Oracle, MS SQL or Postgres. Each loader instance holds one DAO of
 * each kind for reads, while tests go through static DAO methods, so no instance is needed for
 * them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.GisCore.InfoSqlUtils.DAO;
using WELNEVEL.GisCore.InfoSqlUtils.Model;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;

namespace WELNEVEL.GisCore.InfoSqlUtils;

public class SqlInfoDbLoader
{
    private readonly MsSqlInfoDAO _msSqlInfoDao;
    private readonly OracleInfoDAO _oracleInfoDao;
    private readonly PostgresInfoDAO _postgresInfoDao;

    public SqlInfoDbLoader()
    {
        _oracleInfoDao = new OracleInfoDAO();
        _msSqlInfoDao = new MsSqlInfoDAO();
        _postgresInfoDao = new PostgresInfoDAO();
    }

    /// <summary>
    /// Reads the given SQL-Tabel-Informations
    /// </summary>
    public async Task<List<InfoResult>> GetSqlInfoAsync(SqlInfo sqlInfo, MapPoint lastMousePosition)
    {
        // For MySql and any other value this returns null, not an empty list, so callers must
        // check for null.
        switch (sqlInfo.DbType)
        {
            case SQLDBType.ORACLE:
                return await _oracleInfoDao.GetDataAsync(sqlInfo, lastMousePosition);
            case SQLDBType.MSSQL:
                return await _msSqlInfoDao.GetDataAsync(sqlInfo, lastMousePosition);
            case SQLDBType.Postgres:
                return await _postgresInfoDao.GetDataAsync(sqlInfo, lastMousePosition);
            case SQLDBType.MySql:
                return null;
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the pair given by the matching DAO. For MySql or an unknown type it returns false
    /// with a null message.
    /// </summary>
    public static async Task<KeyValuePair<bool, string>> TestSqlInfoAsync(SqlInfo sqlInfo)
    {
        switch (sqlInfo.DbType)
        {
            case SQLDBType.ORACLE:
                return await OracleInfoDAO.TestAsync(sqlInfo);
            case SQLDBType.MSSQL:
                return await MsSqlInfoDAO.TestAsync(sqlInfo);
            case SQLDBType.Postgres:
                return await PostgresInfoDAO.TestAsync(sqlInfo);
            case SQLDBType.MySql:
                break;
        }

        return new KeyValuePair<bool, string>(false, null);
    }
}

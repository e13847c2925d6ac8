/*
 * Sends an address search to one of four database-specific DAOs, picked by the SqlDbType stored on
 * the FindAddress settings. The four DAOs are created once in the static constructor and shared by
 * every FindAddressLoader instance. GetDataAsync awaits the chosen DAO and passes its list
 * straight back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;
using WELNEVEL.SpatialInfoPlugin.Models;

namespace WELNEVEL.SpatialInfoPlugin.DAO;

public class FindAddressLoader
{
    private static readonly OracleFindAddressDAO OracleFindAddressDao;
    private static readonly PostgresFindAddressDAO PostgresFindAddressDAO;
    private static readonly MySqlFindAddressDAO MySqlFindAddressDAO;
    private static readonly MSSQLFindAddressDAO MSSQLFindAddressDAO;

    static FindAddressLoader()
    {
        OracleFindAddressDao = new OracleFindAddressDAO();
        PostgresFindAddressDAO = new PostgresFindAddressDAO();
        MySqlFindAddressDAO = new MySqlFindAddressDAO();
        MSSQLFindAddressDAO = new MSSQLFindAddressDAO();
    }

    public async Task<List<FindAddressResult>?> GetDataAsync(FindAddress findAddress, string searchText)
    {
        // Any database type outside these four yields null rather than an empty list, so callers
        // must treat null as "no DAO for this backend".
        return findAddress.SqlDbType switch
        {
            SQLDBType.Oracle => await OracleFindAddressDao.GetDataAsync(findAddress, searchText),
            SQLDBType.MssqlNetSqlclient => await MSSQLFindAddressDAO.GetDataAsync(findAddress, searchText),
            SQLDBType.NpgsqlPostgreSql => await PostgresFindAddressDAO.GetDataAsync(findAddress, searchText),
            SQLDBType.MysqlConnectorNet => await MySqlFindAddressDAO.GetDataAsync(findAddress, searchText),
            _ => null
        };
    }
}

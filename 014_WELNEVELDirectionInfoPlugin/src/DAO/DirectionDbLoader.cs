/*
 * Sends point lookups for a Direction to one of three vendor-specific DAOs, picked by the
 * Direction's DbType, and supplies the number-formatting helper those DAOs use before putting
 * coordinates into SQL. GetValuesAsync asks for rows near the Direction's coordinates, and
 * GetAllValuesAsync asks for rows with no spatial filter. The static constructor creates the three
 * DAO instances once, and every call shares them.
 */
using Esri.ArcGISRuntime.Geometry;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.DirectionInfoPlugin.Models.Enums;

namespace WELNEVEL.DirectionInfoPlugin.DAO
{
    public static class DirectionDbLoader
    {
        /// <summary>
        /// The DAO classes keep no fields, so one shared instance of each is enough for concurrent
        /// calls.
        /// </summary>
        private static readonly OracleDirectionDAO OracleDirectionDao;
        private static readonly MSSQLDirectionDAO MsSqlDirectionDao;
        private static readonly PostgresDirectionDAO PostgresDirectionDao;

        static DirectionDbLoader()
        {
            OracleDirectionDao = new OracleDirectionDAO();
            MsSqlDirectionDao = new MSSQLDirectionDAO();
            PostgresDirectionDao = new PostgresDirectionDAO();
        }

        public static async Task<List<MapPoint>> GetValuesAsync(Direction direction)
        {
            switch (direction.DbType)
            {
                case SqlDbType.Oracle:
                    return await OracleDirectionDao.GetDataAsync(direction);

                case SqlDbType.MSSQL:
                    return await MsSqlDirectionDao.GetDataAsync(direction);

                case SqlDbType.PostgreSQL:
                    return await PostgresDirectionDao.GetDataAsync(direction);
            }

            // A DbType outside the three handled cases falls through to here, so callers get null
            // rather than an empty list.
            return null;
        }

        public static async Task<List<MapPoint>> GetAllValuesAsync(Direction direction)
        {
            switch (direction.DbType)
            {
                case SqlDbType.Oracle:
                    return await OracleDirectionDao.GetAllDataAsync(direction);

                case SqlDbType.MSSQL:
                    return await MsSqlDirectionDao.GetAllDataAsync(direction);

                case SqlDbType.PostgreSQL:
                    return await PostgresDirectionDao.GetAllDataAsync(direction);
            }

            return null;
        }

        internal static string ToSqlNumber(string value)
        {
            // The value is parsed with the invariant culture and written back with the round-trip
            // "R" format, so it always uses a dot decimal. For example, "12.5" stays "12.5" and
            // "1e3" becomes "1000". Float style does not allow thousands separators, so "12,5"
            // fails to parse and yields null, and each DAO then returns null without querying.
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
                ? number.ToString("R", CultureInfo.InvariantCulture)
                : null;
        }
    }
}

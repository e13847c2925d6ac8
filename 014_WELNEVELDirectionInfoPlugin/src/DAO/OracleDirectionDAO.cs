/*
 * Reads point coordinates from an Oracle Spatial table described by a Direction. GetDataAsync uses
 * the sdo_nn nearest-neighbour operator to return up to MaxCount rows around the Direction's
 * coordinates, and GetAllDataAsync returns up to DatabaseMaxCount rows capped by ROWNUM.
 * Coordinates pass through DirectionDbLoader.ToSqlNumber before they go into the SQL text, and
 * queries run through SimpleOracleDbHelper. Each row's first two columns become a MapPoint, and a
 * null result from the helper gives null.
 */
using Esri.ArcGISRuntime.Geometry;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.GisCore.DbHelpers;

namespace WELNEVEL.DirectionInfoPlugin.DAO
{
    public class OracleDirectionDAO
    {
        /// <summary>
        /// Placeholders: {0} is the shape column, {1} and {2} are x and y, each used twice, and {3}
        /// is the result count. The search geometry has element info (1,1003,3), which Oracle
        /// Spatial reads as a rectangle given by two corners; here both corners are the same point,
        /// and the SRID is null. This query applies no MaxDistance limit.
        /// </summary>
        private const string WhereClausuleOracle = "sdo_nn({0}," +
                                                    "mdsys.sdo_geometry(2003,null,null, " +
                                                    "mdsys.sdo_elem_info_array(1,1003,3), " +
                                                    "mdsys.sdo_ordinate_array({1}, {2}," +
                                                    " {1}, {2}))," +
                                                    " 'sdo_num_res={3}',1) = 'TRUE'";

        public async Task<List<MapPoint>> GetDataAsync(Direction direction)
        {
            var xString = DirectionDbLoader.ToSqlNumber(direction.XString);
            var yString = DirectionDbLoader.ToSqlNumber(direction.YString);
            if (xString == null || yString == null) return null;

            // For example, shape SHAPE, x "10", y "20" and MaxCount 5 give
            // "sdo_nn(SHAPE,...sdo_ordinate_array(10, 20, 10, 20)), 'sdo_num_res=5',1) = 'TRUE'".
            var whereClausule = string.Format(WhereClausuleOracle, direction.ShapeAttribute, xString, yString, direction.MaxCount);

            var addWhere = string.IsNullOrWhiteSpace(direction.AddWhere) ? string.Empty : "AND " + direction.AddWhere;

            var selectDb = new SimpleOracleDbHelper(direction.ConnectionString);
            // There is no ORDER BY, so rows come back in whatever order the database returns them.
            var selectStmt = $"SELECT {direction.XAttribute},{direction.YAttribute} FROM {direction.TableName} WHERE {whereClausule} {addWhere}";

            var recordSets = await selectDb.ExecuteReader(selectStmt);

            if (recordSets == null) return null;

            var results = new List<MapPoint>();

            recordSets.ForEach(p =>
            {
                // Commas become dots before the invariant parse. A null or unparsable value leaves
                // the coordinate at 0, and the point is still added.
                double.TryParse(p[0]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double x);

                double.TryParse(p[1]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double y);

                results.Add(new MapPoint(x, y));
            });

            return results;
        }

        public async Task<List<MapPoint>> GetAllDataAsync(Direction direction)
        {
            var selectDb = new SimpleOracleDbHelper(direction.ConnectionString);
            var addWhere = string.IsNullOrWhiteSpace(direction.AddWhere) ? string.Empty : "AND " + direction.AddWhere;
            // The extra filter uses AND because the ROWNUM condition always opens the WHERE
            // clause.
            var selectStmt = $"SELECT {direction.XAttribute},{direction.YAttribute} FROM {direction.TableName} WHERE ROWNUM <= {direction.DatabaseMaxCount} {addWhere}";
            var recordSets = await selectDb.ExecuteReader(selectStmt);

            if (recordSets == null) return null;

            var results = new List<MapPoint>();

            recordSets.ForEach(p =>
            {
                double.TryParse(p[0]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture,
                                out double x);

                double.TryParse(p[1]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture,
                                out double y);

                results.Add(new MapPoint(x, y));
            });

            return results;
        }
    }
}

/*
 * Reads point coordinates from a SQL Server table described by a Direction. It returns either the
 * rows within a distance of a given position, nearest first, or an unfiltered capped batch.
 * GetDataAsync formats the Direction's X/Y strings through DirectionDbLoader.ToSqlNumber, builds a
 * T-SQL batch around geometry::Point and STDistance, and runs it through SimpleMSSQLDbHelper;
 * GetAllDataAsync skips the spatial part. Both methods turn the first two columns of each row into
 * a MapPoint, and both return null when the helper returns null.
 */
using Esri.ArcGISRuntime.Geometry;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.GisCore.DbHelpers;

namespace WELNEVEL.DirectionInfoPlugin.DAO
{
    public class MSSQLDirectionDAO
    {
        public async Task<List<MapPoint>> GetDataAsync(Direction direction)
        {
            var xString = DirectionDbLoader.ToSqlNumber(direction.XString);
            var yString = DirectionDbLoader.ToSqlNumber(direction.YString);
            // A coordinate that does not parse stops the query here, so no malformed text reaches
            // the geometry::Point call.
            if (xString == null || yString == null) return null;

            var selectDb = new SimpleMSSQLDbHelper(direction.ConnectionString);
            // The extra filter begins with AND because it follows the distance condition in the
            // WHERE clause.
            var addWhere = string.IsNullOrWhiteSpace(direction.AddWhere) ? string.Empty : "AND " + direction.AddWhere;
            // MaxDistance is multiplied by 1000 before the comparison with STDistance, so a
            // MaxDistance of 2 gives "< 2000" in the units of the table's spatial reference. The
            // point gets its SRID from DBEpsgCode cast to int, and TOP MaxCount keeps the nearest
            // rows because of the ORDER BY.
            var selectStmt = $"DECLARE @g geometry; SET @g = geometry::Point({xString}, {yString}, {(int)direction.DBEpsgCode}); SELECT TOP {direction.MaxCount} {direction.XAttribute},{direction.YAttribute} FROM {direction.TableName} WHERE {direction.ShapeAttribute}.STDistance(@g) < {direction.MaxDistance * 1000} {addWhere} ORDER BY {direction.ShapeAttribute}.STDistance(@g)";
            var recordSets = await selectDb.ExecuteReader(selectStmt);

            if (recordSets == null) return null;

            var results = new List<MapPoint>();

            recordSets.ForEach(p =>
            {
                // Commas become dots so that text such as "12,5" parses as 12.5. If a value is
                // null or fails to parse, x stays 0 and the point is still added.
                double.TryParse(p[0]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture,
                                out double x);

                double.TryParse(p[1]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture,
                                out double y);

                results.Add(new MapPoint(x, y));
            });

            return results;
        }

        public async Task<List<MapPoint>> GetAllDataAsync(Direction direction)
        {
            var selectDb = new SimpleMSSQLDbHelper(direction.ConnectionString);
            // The extra filter begins with WHERE here because it is the only condition.
            var addWhere = string.IsNullOrWhiteSpace(direction.AddWhere) ? string.Empty : "WHERE " + direction.AddWhere;
            var selectStmt = $" SELECT TOP {direction.DatabaseMaxCount} {direction.XAttribute},{direction.YAttribute} FROM {direction.TableName} {addWhere}";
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

/*
 * Reads point coordinates from a PostGIS table described by a Direction. GetDataAsync returns rows
 * within a distance of the Direction's coordinates, nearest first and limited to MaxCount, and
 * GetAllDataAsync returns up to DatabaseMaxCount rows with no spatial filter. Coordinates are
 * formatted by DirectionDbLoader.ToSqlNumber, and queries run through SimplePostresDbHelper. Each
 * row's first two columns become a MapPoint, and a null helper result gives null.
 */
using Esri.ArcGISRuntime.Geometry;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.GisCore.DbHelpers;

namespace WELNEVEL.DirectionInfoPlugin.DAO
{
    public class PostgresDirectionDAO
    {
        public async Task<List<MapPoint>> GetDataAsync(Direction direction)
        {
            var xString = DirectionDbLoader.ToSqlNumber(direction.XString);
            var yString = DirectionDbLoader.ToSqlNumber(direction.YString);
            // A coordinate that does not parse returns null before any query is built.
            if (xString == null || yString == null) return null;

            var selectDb = new SimplePostresDbHelper(direction.ConnectionString);
            var addWhere = string.IsNullOrWhiteSpace(direction.AddWhere) ? string.Empty : "AND " + direction.AddWhere;
            // The point is written as WKT with a space between x and y, so x "10.5" and y "20"
            // give 'POINT(10.5 20)'; the dot decimal from ToSqlNumber keeps the WKT valid. The
            // distance is compared against MaxDistance times 1000 in the SRID's units. The same
            // ST_Distance expression is repeated in ORDER BY so that LIMIT keeps the nearest
            // MaxCount rows.
            var selectStmt = $"SELECT {direction.XAttribute},{direction.YAttribute} FROM {direction.TableName} " +
                                                     $"WHERE ST_Distance(ST_GeomFromText('POINT({xString} {yString})',{(int)direction.DBEpsgCode}), {direction.ShapeAttribute}) < {direction.MaxDistance * 1000} {addWhere} " +
                                                     $"ORDER BY ST_Distance(ST_GeomFromText('POINT({xString} {yString})',{(int)direction.DBEpsgCode}), {direction.ShapeAttribute}) LIMIT {direction.MaxCount}";

            var recordSets = await selectDb.ExecuteReader(selectStmt);

            if (recordSets == null) return null;

            var results = new List<MapPoint>();

            recordSets.ForEach(p =>
            {
                // Commas become dots first. A null or unparsable value leaves the coordinate at 0,
                // and the row still yields a point.
                double.TryParse(p[0]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double x);

                double.TryParse(p[1]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double y);

                results.Add(new MapPoint(x, y));
            });

            return results;
        }

        public async Task<List<MapPoint>> GetAllDataAsync(Direction direction)
        {
            var selectDb = new SimplePostresDbHelper(direction.ConnectionString);
            // The extra filter begins with WHERE because it is the only condition, and LIMIT
            // follows it.
            var addWhere = string.IsNullOrWhiteSpace(direction.AddWhere) ? string.Empty : "WHERE " + direction.AddWhere;
            var selectStmt = $"SELECT {direction.XAttribute},{direction.YAttribute} FROM {direction.TableName} {addWhere} LIMIT {direction.DatabaseMaxCount}";

            var recordSets = await selectDb.ExecuteReader(selectStmt);

            if (recordSets == null) return null;

            var results = new List<MapPoint>();

            recordSets.ForEach(p =>
            {
                double.TryParse(p[0]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double x);

                double.TryParse(p[1]?.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double y);

                results.Add(new MapPoint(x, y));
            });

            return results;
        }
    }
}

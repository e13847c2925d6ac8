/*
 * Queries a PostGIS table for the rows nearest a map point and turns each row into an InfoResult
 * with templated texts, aliased attributes, a distance label and an optional key/value pair.
 * GetDataAsync gathers the needed column names from SqlInfo and converts the point into the
 * table's coordinate system. It then builds one SELECT ordered by ST_Distance and maps each
 * returned row back to those names by position. TestAsync runs a similar query without a point to
 * check that the configured connection, table and columns can be read. Both methods judge success
 * by whether ExecuteReader returned rows and take any error from the helper's LastError.
 */
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.Logging;
using System.Globalization;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.InfoSqlUtils.Model;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;

namespace WELNEVEL.GisCore.InfoSqlUtils.DAO
{

    public class PostgresInfoDAO
    {
        private static readonly ILogger<PostgresInfoDAO> Logger = WELNEVEL.GisCore.LogHelpers.ApplicationLogging.CreateLogger<PostgresInfoDAO>();

        public async Task<List<InfoResult>?> GetDataAsync(SqlInfo sqlInfo, MapPoint point)
        {

            var dbHelper = new SimplePostresDbHelper(sqlInfo.ConnectionString);

            // Order matters here: each row value is later matched to columns[i] by index, so this
            // list must stay in the same order as the SELECT list. Duplicates are skipped, so a
            // name used in several places is selected once.
            var columns = sqlInfo.Columns.Where(column => ! string.IsNullOrWhiteSpace(column.Column) && column.IsUse).Select(column => column.Column).ToList();
            if(! string.IsNullOrWhiteSpace(sqlInfo.LabelColumn) && !columns.Contains(sqlInfo.LabelColumn) )
            {
                columns.Add(sqlInfo.LabelColumn);
            }


            // Template placeholders are added as columns so that GetText can resolve them from the
            // row, even when that column is not shown as an attribute.
            sqlInfo.Templates.ForEach(template =>
            {
                template.GetAttributes().ForEach(s => { if (!string.IsNullOrWhiteSpace(s) && !columns.Contains(s)) { columns.Add(s); } });
            });

            if (sqlInfo.NearestInfo.IsUse)
            {
                TemplateResolver.GetAttributes(sqlInfo.NearestInfo.KeyTemplate).ForEach(s => { if (!string.IsNullOrWhiteSpace(s) && !columns.Contains(s)) { columns.Add(s); } });
                TemplateResolver.GetAttributes(sqlInfo.NearestInfo.ValueTemplate).ForEach(s => { if (!string.IsNullOrWhiteSpace(s) && !columns.Contains(s)) { columns.Add(s); } });
            }



            Logger.LogDebug($"DbEpsgCode is {sqlInfo.DbEpsgCode}");
            double[] pt;
            // The point must be in the table's SRID because ST_MakePoint is tagged with DbEpsgCode
            // below. For 2065 both axes are negated and swapped, so X=-740000, Y=-1045000 becomes
            // {1045000, 740000}. For 4326 the point is converted by CoordinateConverter, and any
            // other code passes X, Y unchanged.
            switch (sqlInfo.DbEpsgCode)
            {
                case EPSGCodes.EPSG_2065:
                    // 2065 na nase standardni
                    pt = new double[] { -1 * point.Y, -1 * point.X };
                    break;
                case EPSGCodes.EPSG_4326:
                    pt = CoordinateConverter.Convert(new double[] { point.X, point.Y }, (CoordinateConverter.EPSGCodes)102067, (CoordinateConverter.EPSGCodes)4326);
                    break;
                default:
                    pt = new double[] { point.X, point.Y };
                    break;
            }

            // The invariant culture keeps the decimal separator a dot, so the numbers stay valid
            // SQL literals even under a culture that uses commas.
            var x = pt[0].ToString(CultureInfo.InvariantCulture);
            var y = pt[1].ToString(CultureInfo.InvariantCulture);

            // This distance expression is reused in the WHERE clause, the select list and ORDER
            // BY, so the nearest rows come first.
            string tol = $"ST_Distance(ST_SetSRID(ST_MakePoint({x},{y}),{(int)sqlInfo.DbEpsgCode}), {sqlInfo.GeometryColumn})";
            // With MaxDistanceSearch 500 and Condition "typ = 1" the clause becomes "WHERE <dist>
            // <= 500 AND typ = 1". With 0 it becomes only "WHERE typ = 1", and with neither there
            // is no WHERE at all.
            string maxDistanceSearch = (sqlInfo.MaxDistanceSearch > 0) ? $"WHERE {tol} <= {sqlInfo.MaxDistanceSearch}" : string.Empty;
            if (!string.IsNullOrWhiteSpace(sqlInfo.Condition))
            {
                maxDistanceSearch = string.IsNullOrWhiteSpace(maxDistanceSearch) ? "WHERE " + sqlInfo.Condition : maxDistanceSearch + " AND " + sqlInfo.Condition;
            }

            // The select order is the gathered columns, then X, then Y, then the distance, so the
            // distance is the last value of each row.
            string sql = $"SELECT {string.Join(", ", columns)}, {sqlInfo.XColumn}, {sqlInfo.YColumn}, " +
                $" {tol} " +
                $" FROM {sqlInfo.TableName} {maxDistanceSearch} " +
                $" ORDER BY {tol} " +
                $" LIMIT {sqlInfo.MaxCount}";

            Logger.LogDebug(sql);


            var reader = await dbHelper.ExecuteReader(sql);

            // The error is only logged. It is a null reader below that makes the method return
            // null rather than an empty list.
            if (dbHelper.LastError is not null)
                Logger.LogError(dbHelper.LastError, "Error executing SQL command");




            if (reader is not null)
            {
                Logger.LogDebug("result count " + reader.Count.ToString());
                var result = new List<InfoResult>();

                reader.ForEach(list =>
                {
                    InfoResult infoResult = new()
                    {
                        Text = sqlInfo.ResultDisplayName ?? "",
                        Distance = Math.Round(Convert.ToDouble(list.LastOrDefault()), 2),
                        OrderNumber = sqlInfo.OrderNumber,
                        BackgroundColor = sqlInfo.BackgroundColor
                    };

                    var attributes = new Dictionary<string, object?>();
                    // Only the first columns.Count values are mapped, so X, Y and the distance are
                    // not in attributes.
                    for (int i = 0; i < columns.Count; i++)
                    {
                        attributes.Add(columns[i], list[i]);
                    }

                    foreach (var template in sqlInfo.Templates)
                    {
                        infoResult.Templates.Add(template.DisplayName, template.GetText(attributes));
                    }

                    // Attributes are keyed by the alias when one is set, and values are turned
                    // into strings, with null staying null.
                    sqlInfo.Columns.Where(column => ! string.IsNullOrWhiteSpace(column.Column) && column.IsUse).ToList().ForEach(column =>
                    {
                        if (column.Column is not null && attributes.ContainsKey(column.Column))
                            infoResult.Attributes.Add(string.IsNullOrWhiteSpace(column.Alias) ? column.Column : column.Alias, attributes[column.Column]?.ToString());
                    });


                    // The label value is appended only when it is non-blank, giving text such as
                    // "Parcels - 123".
                    if (!string.IsNullOrWhiteSpace(sqlInfo.LabelColumn) && attributes.ContainsKey(sqlInfo.LabelColumn))
                    {
                        if (!string.IsNullOrWhiteSpace(attributes[sqlInfo.LabelColumn]?.ToString()))
                            infoResult.Text += $" - {attributes[sqlInfo.LabelColumn]}";
                    }


                    // Distance is reassigned from the same last column without rounding, and
                    // rounding happens only in the label. For example, 1534.567 appends " (1.53
                    // km)", 742.129 appends " (742.13 m)", and exactly 1000 stays in metres.
                    infoResult.Distance = Convert.ToDouble(list[list.Count - 1]);
                    infoResult.Text +=
                        infoResult.Distance > 1000 ? $" ({Math.Round(infoResult.Distance / 1000, 2)} km)" :
                        $" ({Math.Round(infoResult.Distance, 2)} m)";
                    Logger.LogDebug($"{infoResult.Distance} <= {sqlInfo.Tolerance}");
                    // Rows beyond Tolerance are dropped after fetching, so fewer than MaxCount
                    // results can come back even when the query hit its limit.
                    if (infoResult.Distance <= sqlInfo.Tolerance)
                        result.Add(infoResult);

                    Logger.LogDebug($"NearestInfo.IsUse - {sqlInfo.NearestInfo.IsUse}");
                    // The key and value are resolved from the same attribute dictionary, so their
                    // placeholders must be among the columns gathered above.
                    if (sqlInfo.NearestInfo.IsUse)
                    {
                        infoResult.NearestInfoResult = new()
                        {
                            Key = TemplateResolver.ResultTemplate(attributes, sqlInfo.NearestInfo.KeyTemplate),
                            Value = TemplateResolver.ResultTemplate(attributes, sqlInfo.NearestInfo.ValueTemplate)
                        };
                    }
                });

                Logger.LogTrace("- result count " + result.Count.ToString());
                return result;
            }
            else
            {
                Logger.LogTrace("- null result");
                return null;
            }
        }


        /// <summary>
        /// Returns whether the test query produced a reader, paired with the helper's last error
        /// message if there is one. A null config gives (false, null), and a blank geometry column
        /// gives false with a message before any connection is made.
        /// </summary>
        public static async Task<KeyValuePair<bool, string?>> TestAsync(SqlInfo sqlInfo)
        {
            if (sqlInfo is null)
                return new KeyValuePair<bool, string?>(false, null);

            if (string.IsNullOrWhiteSpace(sqlInfo.GeometryColumn))
                return new KeyValuePair<bool, string?>(false, "Sloupec geometrie není vyplněný.");

            var dbHelper = new SimplePostresDbHelper(sqlInfo.ConnectionString);

            var columns = sqlInfo.Columns.Where(column => !string.IsNullOrWhiteSpace(column.Column) && column.IsUse).Select(column => column.Column).ToList();
            if (!string.IsNullOrWhiteSpace(sqlInfo.LabelColumn) && !columns.Contains(sqlInfo.LabelColumn))
            {
                columns.Add(sqlInfo.LabelColumn);
            }
            sqlInfo.Templates.ForEach(template =>
            {
                template.GetAttributes().ForEach(s => { if (!string.IsNullOrWhiteSpace(s) && !columns.Contains(s)) { columns.Add(s); } });
            });

            // The trailing AND joins the condition to the IS NOT NULL check, as in "typ = 1 AND
            // geom IS NOT NULL". NearestInfo templates are not added to this test's columns.
            var maxDistanceSearch = string.IsNullOrWhiteSpace(sqlInfo.Condition) ? string.Empty : sqlInfo.Condition + " AND";

            string sql = $" SELECT {string.Join(", ", columns)}, {sqlInfo.XColumn}, {sqlInfo.YColumn} FROM {sqlInfo.TableName} " +
                $" WHERE {maxDistanceSearch} {sqlInfo.GeometryColumn} IS NOT NULL " +
                $" LIMIT {sqlInfo.MaxCount}";

            var reader = await dbHelper.ExecuteReader(sql);


            return new KeyValuePair<bool, string?>(reader is not null, dbHelper?.LastError?.Message);

        }
    }
}

/*
 * Looks up Oracle Spatial rows nearest to a map point and turns each row into an InfoResult for
 * display. GetDataAsync builds one ordered column list from the configured columns, the label
 * column and the template attributes. It converts the point into the database's coordinate system
 * and queries with sdo_nn, ending each row with SDO_NN_DISTANCE(1). Rows are then read back by
 * position into a name-to-value dictionary that feeds templates, attributes, label and distance
 * text. TestAsync runs a plain row-limited query to check the configuration and reports the
 * helper's last error.
 */
using Esri.ArcGISRuntime.Geometry;
using System.Globalization;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.InfoSqlUtils.Model;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;

namespace WELNEVEL.GisCore.InfoSqlUtils.DAO;

public class OracleInfoDAO
{

    /// <summary>
    /// Plain Euclidean distance from X and Y only; for example (0,0) and (3,4) gives 5.
    /// </summary>
    private double GetDistancePoints(MapPoint p1, MapPoint p2)
    {
        return Math.Sqrt(Math.Pow((p1.X - p2.X), 2) + Math.Pow((p1.Y - p2.Y), 2));
    }

    /// <summary>
    /// Returns null when the query helper returns null; otherwise returns a list, which may be
    /// empty.
    /// </summary>
    public async Task<List<InfoResult>?> GetDataAsync(SqlInfo sqlInfo, MapPoint point)
    {
        SimpleOracleDbHelper _dbHelper = new SimpleOracleDbHelper(sqlInfo.ConnectionString);

        // The order of this list fixes both the SELECT order and the positional mapping of row
        // values, and the Contains checks keep names unique for Dictionary.Add.
        List<string> columns = sqlInfo.Columns
            .Where(column => !string.IsNullOrWhiteSpace(column.Column) && column.IsUse)
            .Select(column => column.Column!).ToList();

        

        // Přidání label columny, pokud není obsazena
        if (!string.IsNullOrWhiteSpace(sqlInfo.LabelColumn) && !columns.Contains(sqlInfo.LabelColumn))
        {
            columns.Add(sqlInfo.LabelColumn);
        }

        sqlInfo.Templates.ForEach(template =>
        {
           template.GetAttributes().ForEach(s =>
            {
                 if (!string.IsNullOrWhiteSpace(s) && !columns.Contains(s))
                 {
                    columns.Add(s);
                 }
            });
        });

        if (sqlInfo.NearestInfo.IsUse)
        {
            TemplateResolver.GetAttributes(sqlInfo.NearestInfo.KeyTemplate).ForEach(s =>
            {
                if (!string.IsNullOrWhiteSpace(s) && !columns.Contains(s))
                {
                    columns.Add(s);
                }
            });

            TemplateResolver.GetAttributes(sqlInfo.NearestInfo.ValueTemplate).ForEach(s =>
            {
                if (!string.IsNullOrWhiteSpace(s) && !columns.Contains(s))
                {
                    columns.Add(s);
                }
            });
        }
          

        double[] pointXY;
        // EPSG2065 swaps the axes and negates them, EPSG4326 converts from EPSG102067, and any
        // other code passes X and Y through unchanged.
        switch (sqlInfo.DbEpsgCode)
        {
            case EPSGCodes.EPSG2065:
                // Prohození x,y a změna znaménka
                pointXY = new double[] { -1 * point.Y, -1 * point.X };
                break;
            case EPSGCodes.EPSG4326:
                pointXY = Commons.EsriUtils.CoordinateUtils.CoordinateConverter.Convert(new double[] { point.X, point.Y }
                       , CoordinateConverter.EPSGCodes.EPSG102067, CoordinateConverter.EPSGCodes.EPSG4326);
                break;
            default:
                pointXY = new double[] { point.X, point.Y };
                break;
        }


       
        // When MaxDistanceSearch is positive, it is appended to the sdo_nn parameter string; 500
        // with MaxCount 10 gives 'sdo_num_res=10 distance=500'.
        string maxDistance = sqlInfo.MaxDistanceSearch > 0 ? $"distance={sqlInfo.MaxDistanceSearch}" : string.Empty;
        string sql;
        if (string.IsNullOrWhiteSpace(sqlInfo.Condition))
        {
            // Without a condition, sdo_num_res caps the neighbour count directly. The trailing 1
            // links sdo_nn to SDO_NN_DISTANCE(1), which is the last selected value.
            sql = $"SELECT {string.Join(", ", columns)},{sqlInfo.XColumn},{sqlInfo.YColumn},SDO_NN_DISTANCE(1) FROM {sqlInfo.TableName} WHERE sdo_nn({sqlInfo.GeometryColumn}, MDSYS.SDO_GEOMETRY(2001, NULL, " +
                $" SDO_POINT_TYPE({pointXY[0].ToString(CultureInfo.InvariantCulture)}, " +
                $" {pointXY[1].ToString(CultureInfo.InvariantCulture)}, NULL), NULL, NULL)," +
                $" 'sdo_num_res={sqlInfo.MaxCount} {maxDistance}',1) = 'TRUE'" +
                $" ORDER BY SDO_NN_DISTANCE(1)";
        } 
        else
        {
            // The first_rows hint is added only in the conditional branch and only when
            // UseOracleHint is set.
            string oracleHint = sqlInfo.UseOracleHint ? " /*+ first_rows */" : string.Empty;
            // With a condition, sdo_batch_size is MaxCount times five (10 gives 50), the condition
            // is ANDed in, and ROWNUM <= MaxCount caps the returned rows.
            sql = $"SELECT {oracleHint} {string.Join(", ", columns)},{sqlInfo.XColumn},{sqlInfo.YColumn},SDO_NN_DISTANCE(1) FROM {sqlInfo.TableName} WHERE sdo_nn({sqlInfo.GeometryColumn}, MDSYS.SDO_GEOMETRY(2001, NULL, " +
                $" SDO_POINT_TYPE({pointXY[0].ToString(CultureInfo.InvariantCulture)}, " +
                $" {pointXY[1].ToString(CultureInfo.InvariantCulture)}, NULL), NULL, NULL)," +
                $" 'sdo_batch_size={sqlInfo.MaxCount * 5} {maxDistance}',1) = 'TRUE' AND" +
                $" {sqlInfo.Condition} AND" +
                $" ROWNUM <= {sqlInfo.MaxCount}" +
                $" ORDER BY SDO_NN_DISTANCE(1)";
        }
        
        List<List<object?>>? results = new();
        // A null from ExecuteReader makes the method return null; otherwise each row lists values
        // in SELECT order.
        if ((results = await _dbHelper.ExecuteReader(sql))! != null)
        {
            List<InfoResult> infoResults = new List<InfoResult>();

            results.ForEach(list =>
            {
                // This rounded Distance is overwritten further down by the unrounded last value.
                InfoResult infoResult = new InfoResult
                {
                    Text = sqlInfo.ResultDisplayName ?? "",
                    Distance = Math.Round(Convert.ToDouble(list.LastOrDefault()), 2),
                    OrderNumber = sqlInfo.OrderNumber,
                    BackgroundColor = sqlInfo.BackgroundColor
                };


                // Přidat atributy do slovníku
                Dictionary<string, object?> attributes = new Dictionary<string, object?>();
                // Only the first columns.Count values are named; X, Y and the distance stay out of
                // the dictionary.
                for(int i = 0; i < columns.Count; i++)
                {
                    attributes.Add(columns[i], list[i]);
                }

                // Templaty
                foreach (var template in sqlInfo.Templates)
                {
                    infoResult.Templates.Add(template.DisplayName, template.GetText(attributes));
                }

                // Atributy
                sqlInfo.Columns.Where(column => !string.IsNullOrWhiteSpace(column.Column) && column.IsUse)
                   .ToList().ForEach(column =>
                   {
                       if (column.Column != null && attributes.ContainsKey(column.Column))
                       {
                           // Keys use the alias when set, else the column name, and values are
                           // converted to strings.
                           infoResult.Attributes.Add(string.IsNullOrWhiteSpace(column.Alias) ? column.Column : column.Alias, attributes[column.Column]?.ToString());
                           
                       }
                   });

                // Label column / výsledek dotazu
                if (!string.IsNullOrWhiteSpace(sqlInfo.LabelColumn) && attributes.ContainsKey(sqlInfo.LabelColumn))
                {
                    // A blank label value adds nothing to the text.
                    if (!string.IsNullOrWhiteSpace(attributes[sqlInfo.LabelColumn]?.ToString()))
                    {
                        infoResult.Text += $" - {attributes[sqlInfo.LabelColumn]}";
                    }
                }

                // Vypočtení vzdálenosti
                infoResult.Distance = Convert.ToDouble(list[list.Count-1]);

                // Zaokrouhlit na 2 destinná místa
                if(infoResult.Distance > 1000)
                {
                    infoResult.Text += $" ({Math.Round(infoResult.Distance/1000, 2)} km)";
                }
                else
                {
                    infoResult.Text += $" ({Math.Round(infoResult.Distance, 2)} m)";
                }

                // Nejsou moc vzdálené?
                if(infoResult.Distance <= sqlInfo.Tolerance)
                {
                    infoResults.Add(infoResult);
                }

                // Nejbližší info
                if (sqlInfo.NearestInfo.IsUse)
                {
                    // Key and value are resolved against the same row dictionary.
                    infoResult.NearestInfoResult = new NearestInfoResult
                    {
                       Key = TemplateResolver.ResultTemplate(attributes, sqlInfo.NearestInfo.KeyTemplate),
                       Value = TemplateResolver.ResultTemplate(attributes, sqlInfo.NearestInfo.ValueTemplate)
                    };
                }
            });

            return infoResults;
        }

        return null;
    }

    /// <summary>
    /// Static configuration check. A null input yields false with a null message, and a blank
    /// geometry column yields false with a fixed message.
    /// </summary>
    public static async Task<KeyValuePair<bool, string>> TestAsync(SqlInfo sqlInfo)
    {
        if(sqlInfo == null)
        {
            return new KeyValuePair<bool, string>(false, null);
        }

        if(string.IsNullOrWhiteSpace(sqlInfo.GeometryColumn))
        {
            return new KeyValuePair<bool, string>(false, "Sloupec geometrie není vyplněný.");
        }

        SimpleOracleDbHelper _dbHelper = new SimpleOracleDbHelper(sqlInfo.ConnectionString);

        // Unlike GetDataAsync, nearest-info template attributes are not added to this column list.
        List<string> columns = sqlInfo.Columns
            .Where(column => !string.IsNullOrWhiteSpace(column.Column) && column.IsUse)
            .Select(column => column.Column!).ToList();

        // Přidání label columny, pokud není obsazena
        if (!string.IsNullOrWhiteSpace(sqlInfo.LabelColumn) && !columns.Contains(sqlInfo.LabelColumn))
        {
            columns.Add(sqlInfo.LabelColumn);
        }

        sqlInfo.Templates.ForEach(template =>
        {
            template.GetAttributes().ForEach(s =>
            {
                if (!string.IsNullOrWhiteSpace(s) && !columns.Contains(s))
                {
                    columns.Add(s);
                }
            });
        });
        

        // Podmínka sql
        string condition = string.IsNullOrWhiteSpace(sqlInfo.Condition) ? string.Empty : sqlInfo.Condition + " AND";

        // ROWNUM limits the row count, and no spatial operator is used.
        string sql = $" SELECT {string.Join(", ", columns)}, {sqlInfo.XColumn}, {sqlInfo.YColumn} FROM {sqlInfo.TableName} " +
            $" WHERE {condition} {sqlInfo.GeometryColumn} IS NOT NULL AND ROWNUM <= {sqlInfo.MaxCount}";

        List<List<object?>>? results = new();

        results = await _dbHelper.ExecuteReader(sql);

        // Success means ExecuteReader returned non-null; the message is LastError's and may be
        // null.
        return new KeyValuePair<bool, string>(results != null, _dbHelper?.LastError?.Message);
    }
}

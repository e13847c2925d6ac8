/*
 * Looks up SQL Server rows whose geometry lies near a map point and turns each row into an
 * InfoResult for display. GetDataAsync builds one ordered column list from the configured columns,
 * the label column and the attributes named by the templates and the nearest-info templates. It
 * converts the point into the database's coordinate system and runs a distance query. It then
 * reads each row back by position into a name-to-value dictionary that feeds the templates, the
 * attributes, the label and the distance text. TestAsync builds a similar query without a point to
 * check that the configuration returns rows, and reports the helper's last error.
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

public class MsSqlInfoDAO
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
        SimpleMSSQLDbHelper _dbHelper = new SimpleMSSQLDbHelper(sqlInfo.ConnectionString);

        // The order of this list fixes both the SELECT column order and the index-to-name mapping
        // when rows are read, so entries must only be appended. The Contains checks keep each name
        // once, so the later Dictionary.Add never meets a duplicate key.
        List<string> columns = sqlInfo.Columns
            .Where(column => !string.IsNullOrWhiteSpace(column.Column) && column.IsUse)
            .Select(column => column.Column!).ToList();

        

        // Přidání label columny, pokud není obsazena
        if (!string.IsNullOrWhiteSpace(sqlInfo.LabelColumn) && !columns.Contains(sqlInfo.LabelColumn))
        {
            columns.Add(sqlInfo.LabelColumn);
        }

        // Template attributes are selected so that GetText finds every placeholder value in the
        // row dictionary.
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

        // Key and value template attributes are fetched only when nearest info is enabled,
        // matching when NearestInfoResult is filled below.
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
        // EPSG2065 swaps the axes and flips the signs, so (X=-700000, Y=-1100000) becomes
        // (1100000, 700000). EPSG4326 converts from EPSG102067 through CoordinateConverter. Any
        // other code uses the point's X and Y unchanged.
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

        // Podmínka sql
        string sqlCondition = string.IsNullOrWhiteSpace(sqlInfo.Condition) ? string.Empty : "AND " + sqlInfo.Condition;

      
        // The point takes the SRID of DbEpsgCode, as its coordinates were converted above; Auto keeps
        // the map's 5514. STDistance is NULL between different SRIDs. Invariant culture
        // keeps the decimal separator a dot, so 12.5 is never written as 12,5. The SELECT ends
        // with X, Y and then Distance, so Distance is always the last value in a row.
        string sql = $@"DECLARE @g geometry;
                             SET @g = geometry::STPointFromText('POINT ({pointXY[0].ToString(CultureInfo.InvariantCulture)} {pointXY[1].ToString(CultureInfo.InvariantCulture)})', {(sqlInfo.DbEpsgCode == EPSGCodes.Auto ? 5514 : (int)sqlInfo.DbEpsgCode)});  
                             SELECT TOP({sqlInfo.MaxCount}) {string.Join(", ", columns)}, {sqlInfo.XColumn}, {sqlInfo.YColumn}, {sqlInfo.GeometryColumn}.STDistance(@g) as Distance                           
                             FROM {sqlInfo.TableName}
                             WHERE {sqlInfo.GeometryColumn}.STDistance(@g) IS NOT NULL 
                                AND {sqlInfo.GeometryColumn}.STDistance(@g) < {sqlInfo.Tolerance}
                                {sqlCondition}
                             ORDER BY {sqlInfo.GeometryColumn}.STDistance(@g)";

        

        List<List<object?>>? results = new();
        // A null from ExecuteReader makes the whole method return null; otherwise each row is a
        // list of values in SELECT order.
        if ((results = await _dbHelper.ExecuteReader(sql))! != null)
        {
            List<InfoResult> infoResults = new List<InfoResult>();

            results.ForEach(list =>
            {
                // This rounded Distance is replaced further down by the unrounded last value, and
                // that later value drives the text and the tolerance check.
                InfoResult infoResult = new InfoResult
                {
                    Text = sqlInfo.ResultDisplayName ?? "",
                    Distance = Math.Round(Convert.ToDouble(list.LastOrDefault()), 2),
                    OrderNumber = sqlInfo.OrderNumber,
                    BackgroundColor = sqlInfo.BackgroundColor
                };


                // Přidat atributy do slovníku
                Dictionary<string, object?> attributes = new Dictionary<string, object?>();
                // Only the first columns.Count values are named; the trailing X, Y and Distance
                // values are not put into the dictionary.
                for(int i = 0; i < columns.Count; i++)
                {
                    attributes.Add(columns[i], list[i]);
                }

                // Templaty
                foreach (var template in sqlInfo.Templates)
                {
                    // Each template is rendered against the full row dictionary and stored under
                    // its DisplayName.
                    infoResult.Templates.Add(template.DisplayName, template.GetText(attributes));
                }

                // Atributy
                sqlInfo.Columns.Where(column => !string.IsNullOrWhiteSpace(column.Column) && column.IsUse)
                   .ToList().ForEach(column =>
                   {
                       // Attributes are keyed by alias when one is set, else by column name. A
                       // null value stays null instead of becoming text.
                       if (column.Column != null && attributes.ContainsKey(column.Column))
                       {
                           infoResult.Attributes.Add(string.IsNullOrWhiteSpace(column.Alias) ? column.Column : column.Alias, attributes[column.Column]?.ToString());

                       }
                   });

                // Label column / výsledek dotazu
                if (!string.IsNullOrWhiteSpace(sqlInfo.LabelColumn) && attributes.ContainsKey(sqlInfo.LabelColumn))
                {
                    // The label is appended only when its value is non-blank, giving for example
                    // "Parcels - 123".
                    if (!string.IsNullOrWhiteSpace(attributes[sqlInfo.LabelColumn]?.ToString()))
                    {
                        infoResult.Text += $" - {attributes[sqlInfo.LabelColumn]}";
                    }
                }

                // Vypočtení vzdálenosti
                infoResult.Distance = Convert.ToDouble(list[list.Count - 1]);

                // Zaokrouhlit na 2 destinná místa
                if (infoResult.Distance > 1000)
                {
                    infoResult.Text += $" ({Math.Round(infoResult.Distance / 1000, 2)} km)";
                }
                else
                {
                    infoResult.Text += $" ({Math.Round(infoResult.Distance, 2)} m)";
                }

                // Nejsou moc vzdálené?
                if (infoResult.Distance <= sqlInfo.Tolerance)
                {
                    infoResults.Add(infoResult);
                }

                // Nejbližší info
                if (sqlInfo.NearestInfo.IsUse)
                {
                    // Key and value are resolved from the same row dictionary as the templates.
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
    /// Static check of a configuration. A null sqlInfo yields false with a null message, and a
    /// blank geometry column yields false with a fixed message. Otherwise it returns whether
    /// ExecuteReader produced a non-null result, plus the helper's last error message.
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

        SimpleMSSQLDbHelper _dbHelper = new SimpleMSSQLDbHelper(sqlInfo.ConnectionString);
        
        // This is the same column-building sequence as GetDataAsync, so a test exercises the same
        // column names.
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

        // Podmínka sql
        string condition = string.IsNullOrWhiteSpace(sqlInfo.Condition) ? string.Empty : sqlInfo.Condition + " AND";

        string sql = $@" SELECT TOP({sqlInfo.MaxCount}) {string.Join(", ", columns)}, {sqlInfo.XColumn}, {sqlInfo.YColumn} FROM {sqlInfo.TableName} " +
            $" WHERE {condition} {sqlInfo.GeometryColumn} IS NOT NULL";

        List<List<object?>>? results = new();

        results = await _dbHelper.ExecuteReader(sql);

        // The message comes from LastError and may be null on success.
        return new KeyValuePair<bool, string>(results != null, _dbHelper?.LastError?.Message);
    }
}

/*
 * Reads point objects for SQL-backed map layers from a PostgreSQL database, using a new
 * SimplePostresDbHelper built from the layer's connection string in each call. Each method builds
 * SQL text from the layer's column, table and filter settings, runs it through ExecuteReader and
 * checks the helper's LastError. The test methods show database errors in a dialog and return a
 * boolean, and GetColumnsAsync lists a table's columns. The two object loaders turn each row into
 * a DbObject, taking its optional angle, symbol value and template attributes from columns found
 * by position after x and y.
 */
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.GisCore.DbHelpers;
using Npgsql;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using System.Globalization;

namespace WELNEVEL.LayersManagerPlugin.DBLayers.DAO
{
    /// <summary>
    /// Only TestSelectAsync and GetObjectsAsync belong to IDBLayerDAO; the other public methods are
    /// reached through this class directly.
    /// </summary>
    public class PostgresDBLayerDAO : IDBLayerDAO
    {
        public async Task<bool> TestSelectAsync(ISQLLayer sqlLayer)
        {
            var simpleDbHelper =new SimplePostresDbHelper(sqlLayer.ConnectionString);
            // Only x and y are selected, with no row limit, so success means the table and both
            // columns exist and at least one row came back.
            var sql = $"select {sqlLayer.XAttribute}, {sqlLayer.YAttribute} from {sqlLayer.TableName}";
            
            var result =await simpleDbHelper
                .ExecuteReader(sql);

            if (simpleDbHelper.LastError != null)
            {
                MessageBoxHelper.ShowErrorMB(simpleDbHelper.LastError.Message, "Chyba Postre SQL db");
            }

            // A null result yields false without this message; only a non-null empty result shows
            // the empty-table dialog.
            if (result?.Count == 0)
            {
                MessageBoxHelper.ShowErrorMB("Tabulka je prázdná !", "Chyba Postre SQL db");
            }
            return result != null && result.Count > 0;
        }

        public async Task<List<string>> GetColumnsAsync(ISQLLayer sqlLayer)
        {
            var simpleDbHelper = new SimplePostresDbHelper(sqlLayer.ConnectionString);
            // Single quotes in the table name are doubled so it stays inside the string literal;
            // the match is on table name alone, not schema.
            var sql = $"SELECT column_name FROM information_schema.columns WHERE table_name='{sqlLayer.TableName?.Replace("'", "''")}'";

            var result = await simpleDbHelper
                .ExecuteReader(sql);

            // Names come from the first value of each row, and non-string values are dropped; any
            // database error gives null instead of a list.
            return simpleDbHelper.LastError == null ? result.Select((List<object> row) => new { row, name = row.FirstOrDefault() as string }).Where(e => e.name != null).Select(e => e.name).ToList() : null;
        }

        public async Task<List<DbObject>> GetObjectsAsync(SqlLayerEx sqlLayer, Envelope extent)
        {
            var simpleDbHelper = new SimplePostresDbHelper(sqlLayer.ConnectionString);

            // Column positions after x (0) and y (1) follow the order in which atributeNames is
            // appended to the SELECT, and zero means that part is absent. With angle and symbol
            // both set: rotationIndex 2, typeIndex 2 + 1 = 3, and attributesIndex 2 + 1 + 3/2 = 4.
            // With only a symbol: typeIndex 2 and attributesIndex 3.
            var rotationIndex = string.IsNullOrWhiteSpace(sqlLayer.AngleAttribute) ? 0 : 2;
            var typeIndex = string.IsNullOrWhiteSpace(sqlLayer.SymbolTypeAttribute) ? 0 : 2 + rotationIndex / 2;
            var attributesIndex = string.IsNullOrWhiteSpace(sqlLayer.MapTipTemplate) && string.IsNullOrWhiteSpace(sqlLayer.LabelTemplate)
                ? 0
                : 2 + rotationIndex / 2 + typeIndex / 2;

            var atributeNames = new List<string>
            {
                sqlLayer.AngleAttribute,
                sqlLayer.SymbolTypeAttribute
            };

            var attributeList = sqlLayer.AttributesList;
            atributeNames.AddRange(attributeList);

            // The query already has a WHERE for the extent, so the extra filter is joined with
            // AND, unlike the WHERE prefix in the other two query builders.
            var addWhere = string.IsNullOrWhiteSpace(sqlLayer.AddWhere) ? string.Empty : "AND " + sqlLayer.AddWhere;

            // Blank names are left out of the column list. The && operator keeps rows whose shape
            // bounding box overlaps the extent envelope, built in the layer's EPSG code. Extent
            // numbers use invariant culture so decimals get a dot, and LIMIT caps the rows at
            // MaxCountElement.
            var sql = $"SELECT {sqlLayer.XAttribute}, {sqlLayer.YAttribute} {(atributeNames.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", atributeNames.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty)} FROM {sqlLayer.TableName} WHERE {sqlLayer.ShapeAttribute} && ST_MakeEnvelope({extent.XMin.ToString(CultureInfo.InvariantCulture)}, {extent.YMin.ToString(CultureInfo.InvariantCulture)}, {extent.XMax.ToString(CultureInfo.InvariantCulture)}, {extent.YMax.ToString(CultureInfo.InvariantCulture)}, {(int)sqlLayer.DbEpsgCode}) {addWhere} LIMIT {sqlLayer.MaxCountElement}";

            var dbData = await simpleDbHelper
                .ExecuteReader(sql);

            // A null reader result yields null, not an empty list.
            if (dbData == null)
            {
                return null;
            }

            var results = new List<DbObject>();

            dbData.ForEach(p =>
            {
                // Commas become dots before invariant parsing, so 14,5 and 14.5 both read as 14.5;
                // rows whose x or y don't parse are skipped.
                if (double.TryParse(p[0].ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture,
                    out var x) && double.TryParse(p[1].ToString().Replace(',', '.'), NumberStyles.Any,
                    CultureInfo.InvariantCulture, out var y))
                {
                    var item = new DbObject(x, y, sqlLayer.DbEpsgCode);

                    // An angle that doesn't parse leaves the item's Angle unset.
                    if (rotationIndex != 0 && double.TryParse(p[rotationIndex].ToString(), out var rot))
                    {
                        item.Angle = rot;
                    }

                    if (typeIndex != 0)
                    {
                        // A null symbol column becomes an empty string.
                        item.SymbolValue = p[typeIndex] != null ? p[typeIndex].ToString() : string.Empty;
                    }

                    if (attributesIndex != 0)
                    {
                        var attributes = new Dictionary<string, string>();
                        for (var i = 0; i < attributeList.Count(); i++)
                        {
                            // If an attribute name repeats, the value from its first column is
                            // kept.
                            if (!attributes.ContainsKey(attributeList[i]))
                            {
                                attributes.Add(attributeList[i],p[i + attributesIndex] != null ? p[i + attributesIndex].ToString() : string.Empty);
                            }
                        }
                        // Both texts are filled from the same dictionary, which is read only when
                        // at least one template is set.
                        item.SetMapTipText(sqlLayer.MapTipTemplate, attributes);
                        item.SetLabelText(sqlLayer.LabelTemplate, attributes);
                    }
                    results.Add(item);
                }
            });
            return results;
        }

        public async Task<bool> TestSelectSQLAsync(SqlLayerProp sqlLayerProp)
        {
            var extent = new Envelope(1,2,3,4);
            var simpleDbHelper = new SimplePostresDbHelper(sqlLayerProp.ConnectionString);

            var atributeNames = new List<string>
            {
                sqlLayerProp.AngleAttribute,
                sqlLayerProp.SymbolTypeAttribute
            };

            var attributeList = sqlLayerProp.AttributesList;
            atributeNames.AddRange(attributeList);

            // Without an extent filter, the extra condition starts the WHERE clause itself.
            var addWhere = string.IsNullOrWhiteSpace(sqlLayerProp.AddWhere) ? string.Empty : "WHERE " + sqlLayerProp.AddWhere;

            string sql;
            // A configured shape column is also selected right after x and y, so the test also
            // checks that the column exists.
            if (string.IsNullOrWhiteSpace(sqlLayerProp.ShapeAttribute))
            {
                sql = $"SELECT {sqlLayerProp.XAttribute}, {sqlLayerProp.YAttribute} {(atributeNames.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", atributeNames.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty)} FROM {sqlLayerProp.TableName} {addWhere} LIMIT {sqlLayerProp.MaxCountElement}";
            }
            else
            {
                sql = $"SELECT {sqlLayerProp.XAttribute}, {sqlLayerProp.YAttribute}, {sqlLayerProp.ShapeAttribute} {(atributeNames.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", atributeNames.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty)} FROM {sqlLayerProp.TableName} {addWhere} LIMIT {sqlLayerProp.MaxCountElement}";
            }

            var dbData = await simpleDbHelper
                .ExecuteReader(sql);

            if (simpleDbHelper.LastError != null)
            {
                MessageBoxHelper.ShowErrorMB(simpleDbHelper.LastError.Message, "Chyba Postre SQL db");
            }

            // True whenever the reader returned a result, even an empty one, unlike
            // TestSelectAsync, which needs at least one row.
            return dbData != null;
        }

        /// <summary>
        /// Uses the same column positions and row mapping as GetObjectsAsync, but with no extent
        /// filter, so it loads up to MaxCountElement rows from the whole table.
        /// </summary>
        public async Task<IEnumerable<DbObject>> GetAllObjectsAsync(SqlLayerEx sqlLayer)
        {
            var simpleDbHelper = new SimplePostresDbHelper(sqlLayer.ConnectionString);

            var rotationIndex = string.IsNullOrWhiteSpace(sqlLayer.AngleAttribute) ? 0 : 2;
            var typeIndex = string.IsNullOrWhiteSpace(sqlLayer.SymbolTypeAttribute) ? 0 : 2 + rotationIndex / 2;
            var attributesIndex = string.IsNullOrWhiteSpace(sqlLayer.MapTipTemplate) && string.IsNullOrWhiteSpace(sqlLayer.LabelTemplate)
                ? 0
                : 2 + rotationIndex / 2 + typeIndex / 2;

            var atributeNames = new List<string>
            {
                sqlLayer.AngleAttribute,
                sqlLayer.SymbolTypeAttribute
            };

            var attributeList = sqlLayer.AttributesList;
            atributeNames.AddRange(attributeList);

            var addWhere = string.IsNullOrWhiteSpace(sqlLayer.AddWhere) ? string.Empty : "WHERE " + sqlLayer.AddWhere;

            var sql = $"SELECT {sqlLayer.XAttribute}, {sqlLayer.YAttribute} {(atributeNames.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", atributeNames.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty)} FROM {sqlLayer.TableName} {addWhere} LIMIT {sqlLayer.MaxCountElement}";

            var dbData = await simpleDbHelper
                .ExecuteReader(sql);

            if (dbData == null)
            {
                return null;
            }

            var results = new List<DbObject>();

            dbData.ForEach(p =>
            {
                if (double.TryParse(p[0].ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture,
                    out var x) && double.TryParse(p[1].ToString().Replace(',', '.'), NumberStyles.Any,
                    CultureInfo.InvariantCulture, out var y))
                {
                    var item = new DbObject(x, y, sqlLayer.DbEpsgCode);

                    if (rotationIndex != 0 && double.TryParse(p[rotationIndex].ToString(), out var rot))
                    {
                        item.Angle = rot;
                    }

                    if (typeIndex != 0)
                    {
                        item.SymbolValue = p[typeIndex] != null ? p[typeIndex].ToString() : string.Empty;
                    }

                    if (attributesIndex != 0)
                    {
                        var attributes = new Dictionary<string, string>();
                        for (var i = 0; i < attributeList.Count(); i++)
                        {
                            if (!attributes.ContainsKey(attributeList[i]))
                            {
                                attributes.Add(attributeList[i], p[i + attributesIndex] != null ? p[i + attributesIndex].ToString() : string.Empty);
                            }
                        }
                        item.SetMapTipText(sqlLayer.MapTipTemplate, attributes);
                        item.SetLabelText(sqlLayer.LabelTemplate, attributes);
                    }
                    results.Add(item);
                }
            });
            return results;
        }
    }
}

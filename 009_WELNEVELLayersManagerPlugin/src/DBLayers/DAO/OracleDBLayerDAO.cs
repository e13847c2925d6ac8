/*
 * Reads point layers stored in Oracle tables for the map. It checks that a table and its columns
 * can be queried, lists a table's columns, and turns rows into DbObject points, either inside a
 * map extent or with no spatial limit. Each method opens its own SimpleOracleDbHelper from the
 * layer's connection string, so calls share no state. Column names, table name and the extra
 * condition are pasted into the SQL text, while extent coordinates and dictionary lookup values
 * are bound as parameters. Both object readers select X and Y first, then the optional angle and
 * symbol type columns, then extra attributes, and read the results back by those positions.
 */
using Newtonsoft.Json;
using Telerik.Windows.Controls;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;

namespace WELNEVEL.LayersManagerPlugin.DBLayers.DAO
{
    /// <summary>
    /// Oracle implementation of IDBLayerDAO, called by the layer manager to validate layer settings
    /// and load features.
    /// </summary>
    public class OracleDBLayerDAO : IDBLayerDAO
    {
        /// <summary>
        /// Prepares the optional extra condition for splicing between "where" and the ROWNUM test.
        /// For "STATUS = 1" the result is "STATUS = 1 AND", so the query becomes "where STATUS = 1
        /// AND ROWNUM &lt;= 100". A blank condition yields an empty string, leaving "where  ROWNUM
        /// &lt;= 100".
        /// </summary>
        private string FormWhereClause(string w)
        {
            return !string.IsNullOrWhiteSpace(w)
                ? w + " AND"
                : string.Empty;
        }

        /// <summary>
        /// Checks that the X and Y columns can be read from the table. It returns true only when at
        /// least one row comes back, so an empty table counts as a failure even though the query
        /// ran.
        /// </summary>
        public async Task<bool> TestSelectAsync(ISQLLayer sqlLayer)
        {
            var simpleDbHelper = new SimpleOracleDbHelper(sqlLayer.ConnectionString);  
            var sqlText = $"select {sqlLayer.XAttribute}, {sqlLayer.YAttribute} from {sqlLayer.TableName}";


            var resultSet = await simpleDbHelper.ExecuteReader(sqlText);
          
            // A database error is shown to the user here rather than thrown, and the method then
            // falls through to return false.
            if(simpleDbHelper.LastError != null)
            {
                MessageBoxHelper.ShowErrorMB(simpleDbHelper.LastError.Message, "Chyba Oracle");
            }
  
            return resultSet is { Count: > 0 };
        }

        /// <summary>
        /// Lists a table's column names from the Oracle data dictionary. It returns null when the
        /// query fails, and an empty list when the table is not found.
        /// </summary>
        public async Task<List<string>> GetColumnsAsync(ISQLLayer sqlLayer)
        {
            var simpleDbHelper = new SimpleOracleDbHelper(sqlLayer.ConnectionString);
            string sqlText;
            var sqlParams = new Dictionary<string, object>();
            // "OWNER.TABLE" is split into schema and table. A name with no dot, or with more than
            // one, is matched whole against table_name in any schema. The match is an exact string
            // comparison, so the name must be given in the case the dictionary stores.
            var tableNameArr = sqlLayer.TableName.Split('.');
            if(tableNameArr.Length == 2)
            {
                sqlText = "SELECT column_name FROM ALL_TAB_COLUMNS WHERE owner = :ownerName and table_name = :tableName";
                sqlParams.Add("ownerName", tableNameArr[0]);
                sqlParams.Add("tableName", tableNameArr[1]);
            }
            else
            {
               sqlText = "SELECT column_name FROM ALL_TAB_COLUMNS WHERE table_name = :tableName";
               sqlParams.Add("tableName", sqlLayer.TableName);
            }
            

            var resultSet = await simpleDbHelper.ExecuteReader(sqlText, sqlParams);



            // Only the first value of each row is used. Values that are null or not strings are
            // dropped.
            return simpleDbHelper.LastError == null 
                ? resultSet.Select(row => new { row, name = row.FirstOrDefault() as string }).Where(e => e.name != null).Select(e => e.name).ToList() 
                : null;
        }


        /// <summary>
        /// Validates the full layer definition by running the query the readers would build. Unlike
        /// TestSelectAsync, it returns true whenever a result set comes back, even an empty one,
        /// because the spatial variant below can match no rows.
        /// </summary>
        public async Task<bool> TestSelectSQLAsync(SqlLayerProp sqlLayerProp)
        {
            var simpleDbHelper = new SimpleOracleDbHelper(sqlLayerProp.ConnectionString); 

            // Blank entries are allowed here and are filtered out when the column list is joined.
            // The joined part starts with a comma so it follows Y directly, for example "select
            // SX, SY ,A1,A2 from T".
            var attributeList = new List<string> { sqlLayerProp.AngleAttribute, sqlLayerProp.SymbolTypeAttribute };
            var additionalAttributes = sqlLayerProp.AttributesList;
            attributeList.AddRange(additionalAttributes);


            string sqlText;
            // Without a shape column no spatial filter is possible, so only the ROWNUM limit
            // applies.
            if (string.IsNullOrWhiteSpace(sqlLayerProp.ShapeAttribute))
            {
                sqlText = string.Format(
                    "select {0}, {1} {2} from {3} where {4} ROWNUM <= {5}",
                    sqlLayerProp.XAttribute, sqlLayerProp.YAttribute, attributeList.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", attributeList.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty,
                    sqlLayerProp.TableName, FormWhereClause(sqlLayerProp.AddWhere), sqlLayerProp.MaxCountElement);
            }
            else
            {
                // Uses the same SDO_FILTER window form as GetObjectsAsync, but the rectangle has
                // all four corners at 0. This checks that the shape column and the spatial query
                // are accepted without fetching real data.
                sqlText = string.Format(
                    @"select {0}, {1} {2} from {3} where {4} 
                                          SDO_FILTER({5}, mdsys.sdo_geometry(2003,NULL,NULL,
                                          mdsys.sdo_elem_info_array(1,1003,3),
                                          mdsys.sdo_ordinate_array(0,0,0,0)),
                                          'querytype=WINDOW') = 'TRUE' AND ROWNUM <= {6}",
                   sqlLayerProp.XAttribute, sqlLayerProp.YAttribute, attributeList.Any(p => !string.IsNullOrWhiteSpace(p)) ?   "," + string.Join(",", attributeList.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty,
                    sqlLayerProp.TableName, FormWhereClause(sqlLayerProp.AddWhere), sqlLayerProp.ShapeAttribute, sqlLayerProp.MaxCountElement);
            }

            var resultSet = await simpleDbHelper.ExecuteReader(sqlText);
            if (simpleDbHelper.LastError != null)
            {
                MessageBoxHelper.ShowErrorMB(simpleDbHelper.LastError.Message, "Chyba Oracle");
            }

            return resultSet != null;
        }     

        /// <summary>
        /// Loads up to MaxCountElement points whose shape falls in the given map extent, building
        /// map tip and label text from the extra attribute columns. It returns null when the query
        /// yields no result set.
        /// </summary>
        public async Task<List<DbObject>> GetObjectsAsync(SqlLayerEx sqlLayer, Esri.ArcGISRuntime.Geometry.Envelope extent)
        {
            var simpleDbHelper = new SimpleOracleDbHelper(sqlLayer.ConnectionString);          

            // The angle, when present, is always column 2, right after X and Y. The symbol type is
            // column 2 when there is no angle and column 3 when there is. Zero means the column is
            // absent.
            var rotationIndex = string.IsNullOrWhiteSpace(sqlLayer.AngleAttribute) ? 0 : 2;
            var typeIndex = string.IsNullOrWhiteSpace(sqlLayer.SymbolTypeAttribute) ? 0 : 2 + rotationIndex / 2;
            // Index of the first extra attribute, counting the optional angle and type columns
            // after X and Y. With both set, 2 + 1 + 1 = 4. A value of 0 means no map tip or label
            // template, and then no attributes are read at all.
            var attributesIndex = string.IsNullOrWhiteSpace(sqlLayer.MapTipTemplate) && string.IsNullOrWhiteSpace(sqlLayer.LabelTemplate) ? 0 : 2 + rotationIndex / 2 + typeIndex / 2;


            var attributeList = new List<string> { sqlLayer.AngleAttribute, sqlLayer.SymbolTypeAttribute };
            var additionalAttributes = sqlLayer.AttributesList;
            attributeList.AddRange(additionalAttributes);   

            var sqlText = string.Format(
                @"select {0}, {1} {2} from {3} where {4}
                                          SDO_FILTER({5}, mdsys.sdo_geometry(2003,NULL,NULL,
                                          mdsys.sdo_elem_info_array(1,1003,3),
                                          mdsys.sdo_ordinate_array(:x1, :y1, :x2, :y2)),
                                          'querytype=WINDOW') = 'TRUE' AND ROWNUM <= {6}", sqlLayer.XAttribute, 
                                                                                              sqlLayer.YAttribute, 
                                                                                              attributeList.Any(p => !string.IsNullOrWhiteSpace(p)) ?   "," + string.Join(",", attributeList.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty,
                                                                                              sqlLayer.TableName, 
                                                                                              FormWhereClause(sqlLayer.AddWhere), 
                                                                                              sqlLayer.ShapeAttribute, 
                                                                                              sqlLayer.MaxCountElement);
            // Corner values are truncated toward zero and formatted with the invariant culture, so
            // the decimal separator never depends on the user's locale. For XMin -742315.8 the
            // bound value is "-742315", which moves that edge of the window slightly inward.
            var sqlParams = new Dictionary<string, object>
            {
                { "x1", Math.Truncate(extent.XMin).ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "y1", Math.Truncate(extent.YMin).ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "x2", Math.Truncate(extent.XMax).ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "y2", Math.Truncate(extent.YMax).ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            
            var resultSet = await simpleDbHelper.ExecuteReader(sqlText, sqlParams);

            if (resultSet == null) return null;


            var results =  new List<DbObject>();
            resultSet.ForEach(p =>
            {
                // With NumberStyles.Any and the invariant culture, a comma is read as a group
                // separator, so "12,5" would parse as 125. Replacing it first gives 12.5. Rows
                // whose X or Y does not parse are skipped silently.
                if (double.TryParse(p[0].ToString().Replace(',', '.'),System.Globalization.NumberStyles.Any, 
                        System.Globalization.CultureInfo.InvariantCulture, out var x) && 
                    double.TryParse(p[1].ToString().Replace(',', '.'), System.Globalization.NumberStyles.Any, 
                        System.Globalization.CultureInfo.InvariantCulture, out var y))
                { 
                    var currentObject = new DbObject(x,y, sqlLayer.DbEpsgCode);
                    // Unlike X and Y, the angle is parsed with the current culture and no comma
                    // replacement. If it fails to parse, Angle keeps its default.
                    if(rotationIndex != 0 && double.TryParse(p[rotationIndex].ToString(), out var angle))
                    {
                        currentObject.Angle = angle;
                    }
                    
                    if (typeIndex != 0)
                    {
                        // A null symbol value becomes an empty string, so the symbol lookup always
                        // receives a string.
                        currentObject.SymbolValue = p[typeIndex] != null ? p[typeIndex].ToString() : string.Empty;
                    }
                    
                    if (attributesIndex !=0)
                    {
                        var attributesValues = new Dictionary<string, string>();
                        for (var i = 0; i < additionalAttributes.Count(); i++)
                        {
                            // When an attribute name repeats, the first column's value is kept.
                            // The index i still advances, so later names stay paired with their
                            // own columns.
                            if(!attributesValues.ContainsKey(additionalAttributes[i]))
                            {
                                attributesValues.Add(additionalAttributes[i], p[i + attributesIndex] != null ? p[i + attributesIndex].ToString() : string.Empty);
                            }
                        }
                        // Both texts are built from the same dictionary, even when only one of the
                        // two templates is set.
                        currentObject.SetMapTipText(sqlLayer.MapTipTemplate, attributesValues);
                        currentObject.SetLabelText(sqlLayer.LabelTemplate, attributesValues);
                    }
                    results.Add(currentObject);
                }
            });
            return results;
        }

        /// <summary>
        /// Same row mapping as GetObjectsAsync, but without a spatial filter, so it returns the
        /// first MaxCountElement rows Oracle produces from anywhere in the table. Changes to the
        /// column order or the parsing must be made in both methods.
        /// </summary>
        public async Task<IEnumerable<DbObject>> GetAllObjectsAsync(SqlLayerEx sqlLayer)
        {
            var simpleDbHelper = new SimpleOracleDbHelper(sqlLayer.ConnectionString);          

            var rotationIndex = string.IsNullOrWhiteSpace(sqlLayer.AngleAttribute) ? 0 : 2;
            var typeIndex = string.IsNullOrWhiteSpace(sqlLayer.SymbolTypeAttribute) ? 0 : 2 + rotationIndex / 2;
            var attributesIndex = string.IsNullOrWhiteSpace(sqlLayer.MapTipTemplate) && string.IsNullOrWhiteSpace(sqlLayer.LabelTemplate) ? 0 : 2 + rotationIndex / 2 + typeIndex / 2;


            var attributeList = new List<string> { sqlLayer.AngleAttribute, sqlLayer.SymbolTypeAttribute };
            var additionalAttributes = sqlLayer.AttributesList;
            attributeList.AddRange(additionalAttributes);   

            // ROWNUM is applied as rows are fetched, with no ORDER BY, so which rows fall within
            // the limit is up to the database.
            var sqlText = string.Format(
                "select {0}, {1} {2} from {3} where {4} ROWNUM <= {5}", sqlLayer.XAttribute, 
                                                                        sqlLayer.YAttribute,
                                                                        attributeList.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", attributeList.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty,
                                                                        sqlLayer.TableName, 
                                                                        FormWhereClause(sqlLayer.AddWhere),
                                                                        sqlLayer.MaxCountElement);
           

            var resultSet = await simpleDbHelper.ExecuteReader(sqlText);

            if (resultSet == null) return null;


            var results = new List<DbObject>();
            // Each row is parsed exactly as in GetObjectsAsync.
            resultSet.ForEach(p =>
            {
                if (double.TryParse(p[0].ToString().Replace(',', '.'),System.Globalization.NumberStyles.Any, 
                        System.Globalization.CultureInfo.InvariantCulture, out var x) && 
                    double.TryParse(p[1].ToString().Replace(',', '.'), System.Globalization.NumberStyles.Any, 
                        System.Globalization.CultureInfo.InvariantCulture, out var y))
                { 
                    var currentObject = new DbObject(x,y, sqlLayer.DbEpsgCode);
                    if(rotationIndex != 0 && double.TryParse(p[rotationIndex].ToString(), out var angle))
                    {
                        currentObject.Angle = angle;
                    }
                    
                    if (typeIndex != 0)
                    {
                        currentObject.SymbolValue = p[typeIndex] != null ? p[typeIndex].ToString() : string.Empty;
                    }
                    
                    if (attributesIndex !=0)
                    {
                        var attributesValues = new Dictionary<string, string>();
                        for (var i = 0; i < additionalAttributes.Count(); i++)
                        {
                            if(!attributesValues.ContainsKey(additionalAttributes[i]))
                            {
                                attributesValues.Add(additionalAttributes[i], p[i + attributesIndex] != null ? p[i + attributesIndex].ToString() : string.Empty);
                            }
                        }
                        currentObject.SetMapTipText(sqlLayer.MapTipTemplate, attributesValues);
                        currentObject.SetLabelText(sqlLayer.LabelTemplate, attributesValues);
                    }
                    results.Add(currentObject);
                }
            });
            return results;
        }
    }
}

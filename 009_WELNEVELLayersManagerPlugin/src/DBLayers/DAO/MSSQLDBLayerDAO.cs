/*
 * Reads point objects for map layers from a SQL Server table through SimpleMSSQLDbHelper and turns
 * each result row into a DbObject. Every method builds a SQL string from the layer's configured
 * table and column names and runs it with ExecuteReader. The rows come back as lists of cells in
 * select order: X and Y first, then the optional angle, symbol type and extra attributes. The
 * extent query keeps only rows whose shape meets a geometry polygon built from the envelope
 * corners, while the unfiltered queries only cap the row count with TOP. A failed query shows up
 * as the helper's LastError or a null result, and the test methods report it in error dialogs.
 */
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using System.ComponentModel.Design.Serialization;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;

namespace WELNEVEL.LayersManagerPlugin.DBLayers.DAO
{
  /// <summary>
  /// Implements IDBLayerDAO for SQL Server; each call creates its own helper from the layer's
  /// connection string, so no connection state is kept between calls.
  /// </summary>
  public class MSSQLDBLayerDAO : IDBLayerDAO
  {
    #region Logger

    private static readonly ILogger<MSSQLDBLayerDAO> Logger = ApplicationLogging.CreateLogger<MSSQLDBLayerDAO>();

    #endregion

    /// <summary>
    /// Runs a plain select of the X and Y columns to check the connection, table and columns,
    /// showing an error dialog for a database error or an empty table; returns true only when at
    /// least one row came back.
    /// </summary>
    public async Task<bool> TestSelectAsync(ISQLLayer sqlLayer)
    {
      SimpleMSSQLDbHelper dbHelper = new SimpleMSSQLDbHelper(sqlLayer.ConnectionString);

      string sqlText = $"select {sqlLayer.XAttribute}, {sqlLayer.YAttribute} from {sqlLayer.TableName}";

      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);

      if(dbHelper.LastError != null)
      {
        MessageBoxHelper.ShowErrorMB(dbHelper.LastError.Message, "Chyba MSSQL");
      }
      // The null-conditional keeps a null result from a failed query away from this dialog, so
      // only a successful but empty read reports an empty table.
      if(results?.Count == 0)
      {
        MessageBoxHelper.ShowErrorMB("Tabulka je prázdná !", "Chyba MSSQL");
      }

      return results != null ? results.Count > 0 : false;
    }

    /// <summary>
    /// Test, zda je možno číst objekty z tabulky a atributů v okně sqlLayerProp
    /// </summary>
    /// <param name="sqlLayerProp"></param>
    /// <returns></returns>
    public async Task<bool> TestSelectSQLAsync(SqlLayerProp sqlLayerProp)
    {
      // Fixed envelope whose corners only fill the polygon text, so the spatial branch runs the
      // same query shape as GetObjectsAsync.
      Envelope extent = new Envelope(1.0, 2.0, 3.0, 4.0);
      SimpleMSSQLDbHelper dbHelper = new SimpleMSSQLDbHelper(sqlLayerProp.ConnectionString);

      // Angle and symbol type go first, followed by the extra attributes, matching the column
      // order the readers in GetObjectsAsync expect; blank names are dropped when the select list
      // is joined.
      List<string>  attributeList = new List<string>() { sqlLayerProp.AngleAttribute, sqlLayerProp.SymbolTypeAttribute };
      List<string> attributeLis1 = sqlLayerProp.AttributesList;
      attributeList.AddRange(attributeLis1);

      string sqlText;
      // Without a shape column there is no spatial filter, so the optional AddWhere becomes the
      // whole WHERE clause; with one, AddWhere is ANDed in front of the STIntersects test.
      if(string.IsNullOrWhiteSpace(sqlLayerProp.ShapeAttribute))
      {
        string addWhereText = string.IsNullOrWhiteSpace(sqlLayerProp.AddWhere) ? string.Empty : $"WHERE {sqlLayerProp.AddWhere}";
        sqlText = $"DECLARE @g geometry;                                          \r\n" +
                  $"                                          SELECT TOP {sqlLayerProp.MaxCountElement} {sqlLayerProp.XAttribute}, {sqlLayerProp.YAttribute} {(attributeList.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", attributeList.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty)}\r\n" +
                  $"                                          FROM {sqlLayerProp.TableName} {addWhereText}";
      }
      else
      {
        string addWhereText = string.IsNullOrWhiteSpace(sqlLayerProp.AddWhere) ? string.Empty : $"{sqlLayerProp.AddWhere} AND";
        // The ring runs (XMin YMin), (XMin YMax), (XMax YMax), (XMax YMin) and back to (XMin YMin)
        // so it closes, and invariant formatting keeps the locale's comma out of the numbers, e.g.
        // 1.5 stays "1.5" rather than "1,5".
        sqlText = $"DECLARE @g geometry;\r\n" +
                  $"                                          SET @g = geometry::STGeomFromText('POLYGON(({extent.XMin.ToString(CultureInfo.InvariantCulture)} {extent.YMin.ToString(CultureInfo.InvariantCulture)}, {extent.XMin.ToString(CultureInfo.InvariantCulture)} {extent.YMax.ToString(CultureInfo.InvariantCulture)}, {extent.XMax.ToString(CultureInfo.InvariantCulture)} {extent.YMax.ToString(CultureInfo.InvariantCulture)}, {extent.XMax.ToString(CultureInfo.InvariantCulture)} {extent.YMin.ToString(CultureInfo.InvariantCulture)}, {extent.XMin.ToString(CultureInfo.InvariantCulture)} {extent.YMin.ToString(CultureInfo.InvariantCulture)}))', {(int)sqlLayerProp.DbEpsgCode} );\r\n" +
                  $"                                          SELECT TOP {sqlLayerProp.MaxCountElement} {sqlLayerProp.XAttribute}, {sqlLayerProp.YAttribute} {(attributeList.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", attributeList.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty)}\r\n" +
                  $"                                          FROM {sqlLayerProp.TableName}\r\n" +
                  $"                                          WHERE {addWhereText} @g.STIntersects({sqlLayerProp.ShapeAttribute}) > 0";
      }
      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);

      if(dbHelper.LastError != null)
      {
        MessageBoxHelper.ShowErrorMB(dbHelper.LastError.Message, "Chyba MSSQL");
      }

      // True here only means the query ran; an empty result still counts as success, unlike
      // TestSelectAsync.
      return results != null;
    }

    /// <summary>
    /// Získání zobrazovaných objektů ze zadané SQL vrstvy
    /// </summary>
    /// <param name="sqlLayer"></param>
    /// <param name="extent"></param>
    /// <returns></returns>
    public async Task<List<DbObject>> GetObjectsAsync(SqlLayerEx sqlLayer, Envelope extent)
    {
      SimpleMSSQLDbHelper dbHelper = new SimpleMSSQLDbHelper(sqlLayer.ConnectionString);

      // Column positions in each row: X and Y take 0 and 1, a present angle sits at 2, the symbol
      // type right after it, and the attributes after both; zero means the column is absent.
      // Example: with angle and type set, rotationIndex = 2, typeIndex = 2 + 1 = 3,
      // attributesIndex = 2 + 1 + 1 = 4; with only type set, typeIndex = 2 and attributesIndex =
      // 3.
      int rotationIndex = string.IsNullOrWhiteSpace(sqlLayer.AngleAttribute) ? 0 : 2;
      int typeIndex = string.IsNullOrWhiteSpace(sqlLayer.SymbolTypeAttribute) ? 0 : 2 + rotationIndex / 2;
      // Attribute values are read only when a map tip or label template exists to use them.
      int attributesIndex = string.IsNullOrWhiteSpace(sqlLayer.MapTipTemplate) && string.IsNullOrWhiteSpace(sqlLayer.LabelTemplate) ? 0 : 2 + rotationIndex / 2 + typeIndex / 2;

      List<string> attributeList = new List<string>() { sqlLayer.AngleAttribute, sqlLayer.SymbolTypeAttribute };
      List<string> attributeLis1 = sqlLayer.AttributesList;
      attributeList.AddRange(attributeLis1);

      string addWhereText = string.IsNullOrWhiteSpace(sqlLayer.AddWhere) ? string.Empty : $"{sqlLayer.AddWhere} AND";
      // Rows are limited to MaxCountElement and to shapes intersecting the extent polygon, which
      // is created with the layer's EPSG code as its SRID.
      string sqlText = $"DECLARE @g geometry;\r\n" +
                       $"                                          SET @g = geometry::STGeomFromText('POLYGON(({extent.XMin.ToString(CultureInfo.InvariantCulture)} {extent.YMin.ToString(CultureInfo.InvariantCulture)}, {extent.XMin.ToString(CultureInfo.InvariantCulture)} {extent.YMax.ToString(CultureInfo.InvariantCulture)}, {extent.XMax.ToString(CultureInfo.InvariantCulture)} {extent.YMax.ToString(CultureInfo.InvariantCulture)}, {extent.XMax.ToString(CultureInfo.InvariantCulture)} {extent.YMin.ToString(CultureInfo.InvariantCulture)}, {extent.XMin.ToString(CultureInfo.InvariantCulture)} {extent.YMin.ToString(CultureInfo.InvariantCulture)}))', {(int)sqlLayer.DbEpsgCode} );\r\n" +
                       $"                                          SELECT TOP {sqlLayer.MaxCountElement} {sqlLayer.XAttribute}, {sqlLayer.YAttribute} {(attributeList.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", attributeList.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty)}\r\n" +
                       $"                                          FROM {sqlLayer.TableName}\r\n" +
                       $"                                          WHERE {addWhereText}  @g.STIntersects({sqlLayer.ShapeAttribute}) > 0";

      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);

      // A null result means the query failed, so callers get null here, while an empty list means
      // no objects were found in the extent.
      if(results == null)
      {
        return null;
      }

      List<DbObject> objects = new List<DbObject>();
      results.ForEach(p =>
      {
        // Commas are turned into points before invariant parsing, so "12,5" and "12.5" both read
        // as 12.5; rows whose X or Y fails to parse are skipped without notice.
        bool readX = Double.TryParse(p[0].ToString().Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double x);
        bool readY = Double.TryParse(p[1].ToString().Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double y);
        if(readX && readY)
        {
          DbObject dbObject = new DbObject(x, y, sqlLayer.DbEpsgCode);
          // The angle is parsed with the current culture and stays unset when the cell cannot be
          // parsed.
          if(rotationIndex != 0 && Double.TryParse(p[rotationIndex].ToString(), out double angle))
          {
            dbObject.Angle = angle;
          }
          if(typeIndex != 0)
          {
            dbObject.SymbolValue = p[typeIndex] != null ? p[typeIndex].ToString() : string.Empty;
          }
          if(attributesIndex != 0)
          {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Attribute i is read from column attributesIndex + i; for a name repeated in
            // AttributesList only the first value is kept, since Dictionary.Add would throw on a
            // duplicate key.
            for(int i = 0; i < attributeLis1.Count(); i++)
            {
              if(!dictionary.ContainsKey(attributeLis1[i]))
              {
                dictionary.Add(attributeLis1[i], p[i + attributesIndex] != null ? p[i + attributesIndex].ToString() : string.Empty);
              }
            }
            // Both texts are filled from the same name-to-value dictionary, with null cells turned
            // into empty strings.
            dbObject.SetMapTipText(sqlLayer.MapTipTemplate, dictionary);
            dbObject.SetLabelText(sqlLayer.LabelTemplate, dictionary);
          }
          objects.Add(dbObject);
        }
      });
      return objects;
    }
    /// <summary>
    /// Reads rows the same way as GetObjectsAsync but without the extent filter, so only
    /// MaxCountElement and the optional AddWhere limit which rows come back.
    /// </summary>
    public async Task<IEnumerable<DbObject>> GetAllObjectsAsync(SqlLayerEx sqlLayer)
    {
      SimpleMSSQLDbHelper dbHelper = new SimpleMSSQLDbHelper(sqlLayer.ConnectionString);

      int rotationIndex = string.IsNullOrWhiteSpace(sqlLayer.AngleAttribute) ? 0 : 2;
      int typeIndex = string.IsNullOrWhiteSpace(sqlLayer.SymbolTypeAttribute) ? 0 : 2 + rotationIndex / 2;
      int attributesIndex = string.IsNullOrWhiteSpace(sqlLayer.MapTipTemplate) && string.IsNullOrWhiteSpace(sqlLayer.LabelTemplate) ? 0 : 2 + rotationIndex / 2 + typeIndex / 2;

      List<string> attributeList = new List<string>() { sqlLayer.AngleAttribute, sqlLayer.SymbolTypeAttribute };
      List<string> attributeList2 = sqlLayer.AttributesList;
      attributeList.AddRange(attributeList2);

      string addWhereText = string.IsNullOrWhiteSpace(sqlLayer.AddWhere) ? string.Empty : $"WHERE {sqlLayer.AddWhere}";
      string sqlText = $"DECLARE @g geometry;                                          \r\n" +
                       $"                                          SELECT TOP {sqlLayer.MaxCountElement} {sqlLayer.XAttribute}, {sqlLayer.YAttribute} {(attributeList.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", attributeList.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty)}\r\n" +
                       $"                                          FROM {sqlLayer.TableName} {addWhereText}";

      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);
      if(results == null)
      {
        return null;
      }

      List<DbObject> objects = new List<DbObject>();
      results.ForEach(p =>
      {
        bool readX = Double.TryParse(p[0].ToString().Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double x);
        bool readY = Double.TryParse(p[1].ToString().Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double y);
        if(readX && readY)
        {
          DbObject dbObject = new DbObject(x, y, sqlLayer.DbEpsgCode);
          if(rotationIndex != 0 && Double.TryParse(p[rotationIndex].ToString(), out double angle))
          {
            dbObject.Angle = angle;
          }
          if(typeIndex != 0)
          {
            dbObject.SymbolValue = p[typeIndex] != null ? p[typeIndex].ToString() : string.Empty;
          }
          if(attributesIndex != 0)
          {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            for(int i = 0; i < attributeList2.Count(); i++)
            {
              if(!dictionary.ContainsKey(attributeList2[i]))
              {
                dictionary.Add(attributeList2[i], p[i + attributesIndex] != null ? p[i + attributesIndex].ToString() : string.Empty);
              }
            }
            dbObject.SetMapTipText(sqlLayer.MapTipTemplate, dictionary);
            dbObject.SetLabelText(sqlLayer.LabelTemplate, dictionary);
          }
          objects.Add(dbObject);
        }
      });
      return objects;
    }

    /// <summary>
    /// Získání hodnot sloupců zadané tabulky
    /// </summary>
    /// <param name="sqlLayer"></param>
    /// <returns></returns>
    public async Task<List<string>> GetColumnsAsync(ISQLLayer sqlLayer)
    {
      SimpleMSSQLDbHelper dbHelper = new SimpleMSSQLDbHelper(sqlLayer.ConnectionString);

      // Single quotes in the table name are doubled so the name stays one literal inside
      // OBJECT_ID; an unknown table matches no rows and so gives an empty list.
      string sqlText = $"SELECT name FROM sys.columns WHERE[object_id] = OBJECT_ID('{sqlLayer.TableName?.Replace("'", "''")}')";

      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);
      // Returns null on a database error, without a dialog, so callers must tell null apart from
      // an empty list.
      if(dbHelper.LastError != null)
      {
        return null;
      }

      // Keeps the first cell of each row when it is a string, giving the column names in the order
      // the query returned them.
      return results.Select(row => new { row, name = row.FirstOrDefault() as string }).Where(e => e.name != null).Select(e => e.name).ToList();
    }

  }
}

/*
 * Reads point objects for map layers from a MySQL table through SimpleMySQLDbHelper, using simpler
 * queries than the SQL Server version. X and Y come from two numeric columns, and the extent query
 * compares them directly against the envelope instead of running a geometry test. Rows are read as
 * X, Y and then the extra attributes from column 2 on, with no angle or symbol type. A null result
 * from ExecuteReader marks a failed query throughout.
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
using WELNEVEL.GisCore.PluginInterfaces;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;

namespace WELNEVEL.LayersManagerPlugin.DBLayers.DAO
{
  /// <summary>
  /// Implements IDBLayerDAO for MySQL; each call builds its own helper from the layer's connection
  /// string.
  /// </summary>
  internal class MySQLDBLayerDAO : IDBLayerDAO
  {
    /// <summary>
    /// Checks that the X and Y columns can be read, showing a dialog for a database error or an
    /// empty table, and returns true only when at least one row was read.
    /// </summary>
    public async Task<bool> TestSelectAsync(ISQLLayer sqlLayer)
    {
      SimpleMySQLDbHelper dbHelper = new SimpleMySQLDbHelper(sqlLayer.ConnectionString);

      string sqlText = $"select {sqlLayer.XAttribute}, {sqlLayer.YAttribute} from {sqlLayer.TableName}";
      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);

      if(dbHelper.LastError != null)
      {
        MessageBoxHelper.ShowErrorMB(dbHelper.LastError.Message, "Chyba MSSQL");
      }
      if(results?.Count == 0)
      {
        MessageBoxHelper.ShowErrorMB("Tabulka je prázdná !", "Chyba MSSQL");
      }

      return results != null ? results.Count > 0 : false;
    }

    public async Task<bool> TestSelectSQLAsync(SqlLayerProp sqlLayerProp)
    {
      SimpleMySQLDbHelper dbHelper = new SimpleMySQLDbHelper(sqlLayerProp.ConnectionString);

      // limit 1 keeps the test cheap, and the comma before the attribute list is added only when
      // attributes exist, so an empty list still gives valid SQL; the result is true whenever the
      // query ran, even with no rows.
      string sqlText = $"select {sqlLayerProp.XAttribute}, {sqlLayerProp.YAttribute} {(sqlLayerProp.AttributesList.Any() ? "," : string.Empty)} {string.Join(",", sqlLayerProp.AttributesList)} from {sqlLayerProp.TableName} limit 1";
      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);

      if(dbHelper.LastError != null)
      {
        MessageBoxHelper.ShowErrorMB(dbHelper.LastError.Message, "Chyba MySQL");
      }

      return results != null;
    }

    public async Task<List<DbObject>> GetObjectsAsync(SqlLayerEx sqlLayer, Envelope extent)
    {
      SimpleMySQLDbHelper dbHelper = new SimpleMySQLDbHelper(sqlLayer.ConnectionString);

      // Strict > and < leave out points lying exactly on the extent border, and && is MySQL's
      // logical AND. Example: with XMin 10 and XMax 20, a point at X = 10 is dropped and one at X
      // = 15 is kept.
      string sqlText =                        
        $"select {sqlLayer.XAttribute}, {sqlLayer.YAttribute} {(sqlLayer.AttributesList.Any() ? "," : string.Empty)} {string.Join(",", sqlLayer.AttributesList)} from {sqlLayer.TableName} where {sqlLayer.XAttribute}>{extent.XMin.ToString(CultureInfo.InvariantCulture)} &&  {sqlLayer.XAttribute}<{extent.XMax.ToString(CultureInfo.InvariantCulture)} && {sqlLayer.YAttribute}>{extent.YMin.ToString(CultureInfo.InvariantCulture)} && {sqlLayer.YAttribute}<{extent.YMax.ToString(CultureInfo.InvariantCulture)}";

      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);
      if(results == null)
      {
        return null;
      }

      List<DbObject> result = new List<DbObject>();
      results.ForEach(p =>
      {
        // Commas become points before invariant parsing, and rows with an unreadable X or Y are
        // dropped.
        bool readX = Double.TryParse(p[0].ToString().Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double x);
        bool readY = Double.TryParse(p[1].ToString().Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double y);
        if(readX && readY)
        {
          DbObject dbObject = new DbObject(x, y, sqlLayer.DbEpsgCode);
          // Attribute i is read from column i + 2, right after X and Y; a repeated attribute name
          // keeps its first value, and null cells become empty strings.
          if(sqlLayer.AttributesList.Any())
          {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            for(int i = 0; i < sqlLayer.AttributesList.Count; i++)
            {
              if(!dictionary.ContainsKey(sqlLayer.AttributesList[i]))
              {
                dictionary.Add(sqlLayer.AttributesList[i], p[i + 2] != null ? p[i + 2].ToString() : string.Empty);
              }
            }
            dbObject.SetMapTipText(sqlLayer.MapTipTemplate, dictionary);
            dbObject.SetLabelText(sqlLayer.LabelTemplate, dictionary);
          }
          result.Add(dbObject);
        }
      });
      return result;
    }
    /// <summary>
    /// Reads rows the same way as GetObjectsAsync but over the whole table, with no extent filter
    /// and no row limit.
    /// </summary>
    public async Task<IEnumerable<DbObject>> GetAllObjectsAsync(SqlLayerEx sqlLayer)
    {
      SimpleMySQLDbHelper dbHelper = new SimpleMySQLDbHelper(sqlLayer.ConnectionString);

      string sqlText =
        $"select {sqlLayer.XAttribute}, {sqlLayer.YAttribute} {(sqlLayer.AttributesList.Any() ? "," : string.Empty)} {string.Join(",", sqlLayer.AttributesList)} from {sqlLayer.TableName}";

      List<List<object>> results = await dbHelper.ExecuteReader(sqlText);
      if(results == null)
      {
        return null;
      }

      List<DbObject> result = new List<DbObject>();
      results.ForEach(p =>
      {
        bool readX = Double.TryParse(p[0].ToString().Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double x);
        bool readY = Double.TryParse(p[1].ToString().Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double y);
        if(readX && readY)
        {
          DbObject dbObject = new DbObject(x, y, sqlLayer.DbEpsgCode);
          if(sqlLayer.AttributesList.Any())
          {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            for(int i = 0; i < sqlLayer.AttributesList.Count; i++)
            {
              if(!dictionary.ContainsKey(sqlLayer.AttributesList[i]))
              {
                dictionary.Add(sqlLayer.AttributesList[i], p[i + 2] != null ? p[i + 2].ToString() : string.Empty);
              }
            }
            dbObject.SetMapTipText(sqlLayer.MapTipTemplate, dictionary);
            dbObject.SetLabelText(sqlLayer.LabelTemplate, dictionary);
          }
          result.Add(dbObject);
        }
      });
      return result;
    }
  }
}

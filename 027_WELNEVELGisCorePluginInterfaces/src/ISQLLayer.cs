/*
 * Describes a point layer read from a database table: connection, table, X and Y column names,
 * database type, EPSG code and columns.
 */
using System.Collections.Generic;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface ISQLLayer
  {
    string ConnectionString { get; set; }
    string TableName { get; set; }
    string XAttribute { get; set; }
    string YAttribute { get; set; }
    SQLLayer.SQLDBType DbType { get; set; }
    SQLLayer.EPSGCodes DbEpsgCode { get; set; }
    List<string> Columns { get; set; }
  }
}

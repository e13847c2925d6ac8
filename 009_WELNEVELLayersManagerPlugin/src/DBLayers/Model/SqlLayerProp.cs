/*
 * Holds the same layer settings as SqlLayerEx, minus the map tip and label templates.
 * DBLayerLoader.TestSQLAsync takes it to test the query.
 */
using ISQLLayer = WELNEVEL.GisCore.PluginInterfaces.ISQLLayer;
using EPSGCodes = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.EPSGCodes;
using SQLDBType = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.SQLDBType;
using System.Collections.Generic;

namespace WELNEVEL.LayersManagerPlugin.DBLayers.Model;


public class SqlLayerProp : ISQLLayer
{
    public string ConnectionString { get; set; }
    public string TableName { get; set; }
    public string XAttribute { get; set; }
    public string YAttribute { get; set; }
    public string AngleAttribute { get; set; }
    public string ShapeAttribute { get; set; }
    public string SymbolTypeAttribute { get; set; }
    /// <summary>
    /// Starts empty rather than null; Columns starts null.
    /// </summary>
    public List<string> AttributesList { get; set; } = new List<string>();
    public string AddWhere { get; set; }
    public EPSGCodes DbEpsgCode { get; set; }
    public List<string> Columns { get; set; }
    public int? MaxCountElement { get; set; }
    public SQLDBType DbType { get; set; }
}

/*
 * Describes one database point layer: where to connect, which table and columns supply position,
 * rotation and symbol, which extra attributes to read, and the templates for map tips and labels.
 * DBLayerLoader picks a DAO by its DbType when fetching DbObjects.
 */
using System.Collections.Generic;
using WELNEVEL.GisCore.PluginInterfaces;
using EPSGCodes = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.EPSGCodes;
using SQLDBType = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.SQLDBType;

namespace WELNEVEL.LayersManagerPlugin.DBLayers.Model;


    public class SqlLayerEx : ISQLLayer
    {
        public string ConnectionString { get; set; }
        public string TableName { get; set; }
        public string XAttribute { get; set; }
        public string YAttribute { get; set; }
        public string AngleAttribute { get; set; }
        public string ShapeAttribute { get; set; }
        public string SymbolTypeAttribute { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add to it directly; Columns, by contrast, starts
        /// null.
        /// </summary>
        public List<string> AttributesList { get; set; } = new List<string>();
        public string MapTipTemplate { get; set; }
        public string LabelTemplate { get; set; }
        public string AddWhere { get; set; }
        public EPSGCodes DbEpsgCode { get; set; }
        public List<string> Columns { get; set; }
        /// <summary>
        /// Null means no cap is set on the number of elements.
        /// </summary>
        public int? MaxCountElement { get; set; }
        public SQLDBType DbType { get; set; }
    }

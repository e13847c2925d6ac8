/*
 * Implements ISQLLayer as a plain property bag for a database table layer. It holds the connection
 * string, the table, the coordinate, search and address columns, the database type, the EPSG code,
 * a condition and its value, and a column list.
 */
using System.Collections.Generic;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;

namespace WELNEVEL.CatalogModel.Model.SQLLayerModel
{
    public class SQLLayer : ISQLLayer
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }
        public string TableName { get; set; }
        public string XAttribute { get; set; }
        public string YAttribute { get; set; }

        public string SearchAttribute { get; set; }
        public string AddressAttribute { get; set; }
        public SQLDBType DbType { get; set; }
        public EPSGCodes DbEpsgCode { get; set; }
        public string Condition { get; set; }
        public string ValueCondition { get; set; }
        /// <summary>
        /// No initializer, so Columns is null until assigned.
        /// </summary>
        public List<string> Columns { get; set; }
    }
}

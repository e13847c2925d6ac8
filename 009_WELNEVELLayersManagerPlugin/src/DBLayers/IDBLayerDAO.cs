/*
 * Declares the database access a SQL-backed point layer needs: checking that its table yields
 * rows, and loading the objects that lie inside a map extent.
 */
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.GisCore.PluginInterfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;

namespace WELNEVEL.LayersManagerPlugin.DBLayers
{
    public interface IDBLayerDAO
    {
        Task<bool> TestSelectAsync(ISQLLayer sqlLayer);

        Task<List<DbObject>> GetObjectsAsync(SqlLayerEx sqlLayer, Envelope extent);
    }
}

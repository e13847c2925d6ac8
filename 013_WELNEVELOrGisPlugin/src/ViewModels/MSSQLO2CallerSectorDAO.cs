using System.Data.SqlTypes;
using System.Drawing;
using System.Threading.Tasks;

using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.UI;

using WELNEVEL.GisCore;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

using Bitmap = System.Drawing.Bitmap;
using WELNEVEL.EsriUtils.WKTUtils;

using Telerik.Windows.Controls;


namespace WELNEVEL.OrGISPlugin.ViewModels;

public class MSSQLO2CallerSectorDAO
{
    /// <summary>
    /// The O2 sector with the given id, read as well-known text from the geometry column of the MS SQL
    /// table. Null when there is no such row or the query fails, so callers must handle a null geometry.
    /// </summary>
    public async Task<Esri.ArcGISRuntime.Geometry.Geometry> GetDataAsync(string connectionString, string tableName, string geometryAttribute, string idAttributeName, long id)
    {
        var rows = await new SimpleMSSQLDbHelper(connectionString).ExecuteReader(
            $"SELECT {geometryAttribute}.STAsText() FROM {tableName} WHERE {idAttributeName} = @id",
            new Dictionary<string, object> { { "@id", id } });
        return rows?.FirstOrDefault()?.FirstOrDefault() is string wkt ? GeometryFromWKT.Parse(wkt) : null;
    }
}

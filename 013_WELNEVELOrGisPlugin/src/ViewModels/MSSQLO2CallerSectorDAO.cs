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

using Telerik.Windows.Controls;


namespace WELNEVEL.OrGISPlugin.ViewModels;

public class MSSQLO2CallerSectorDAO
{
    /// <summary>
    /// The parameters are not read and the result is always null, so callers must handle a null
    /// geometry.
    /// </summary>
    public async Task<Esri.ArcGISRuntime.Geometry.Geometry> GetDataAsync(string connectionString, string tableName, string geometryAttribute, string idAttributeName, long id)
    {
        return null;
    }
}

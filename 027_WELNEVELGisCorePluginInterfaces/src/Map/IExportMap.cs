/*
 * Contract for rendering the map to a bitmap at a given size, dpi, center, scale, title,
 * composition and set of overlay ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public interface IExportMap
  {
    Task<BitmapSource> ExportMapAsync(int width, int height, int dpi, MapPoint center, double scale, string title, int compositionId, HashSet<string> overlays);
  }
}

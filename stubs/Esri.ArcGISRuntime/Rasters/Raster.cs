// Stand-in for the Esri ArcGIS Maps SDK: rasters.
namespace Esri.ArcGISRuntime.Rasters;

public class Raster
{
    public string Path { get; }
}

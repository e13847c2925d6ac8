// Stand-in for the Esri ArcGIS Maps SDK: the tiling scheme of a tiled service; no service is asked, so none is known.
namespace Esri.ArcGISRuntime.ArcGISServices;

public class TileInfo
{
    public IReadOnlyList<LevelOfDetail> LevelsOfDetail { get; init; } = [];
}

public class LevelOfDetail
{
    public double Scale { get; init; }
}

namespace WELNEVEL.CatalogModel.Model;

/// <summary>
/// Kinds of catalog entries. Each member's position is its stored value.
/// </summary>
public enum ServiceEnum
{
    ArcGISServer,
    TileCacheService,
    WMS,
    WMTS,
    GeocodeServer,
    MapServer,
    GeoRSS,

    // Names the callers use for the kinds above (the tile service dialog is the one with the vector option).
    ArcGisServer = ArcGISServer,
    LocalTileCache = TileCacheService, Map = TileCacheService,
    MapService = MapServer,
    Wms = WMS, WMSOld = WMS,
    Wmts = WMTS
}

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
    GeoRSS
}

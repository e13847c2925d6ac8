namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

/// <summary>
/// Order matters: Unknown is 0 and is the default. Reordering the members changes stored numeric
/// values.
/// </summary>
public enum ServiceTypeEnum
{
    Unknown,
    FeatureServer,
    MapServer,
    GeometryServer,
    GPServer,
    GeocodeServer,
    ImageServer,
    GeoDataServer,
    NAServer,
    GlobeServer,
    VectorTileServer,

    // Names the callers use: a feature service whose layers are listed in its Items; the network analysis service.
    Server = FeatureServer,
    NetworkServer = NAServer
}

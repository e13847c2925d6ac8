/*
 * Catalog shape holding eight of the collections, in which servers, local caches and tiled
 * services are plain strings; no list has a default, so any of them may be null.
 */
using System.Collections.Generic;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.CatalogModel.Model.WMSModel;
using WELNEVEL.CatalogModel.Model.WMTSModel;

namespace WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;

public class OldCatalogSerializeObject
{
    public List<string> ArcGisServerColletion { get; set; }
    public List<string> LocalTileCacheCollection { get; set; }
    public List<string> TiledMapServiceCollection { get; set; }
    public List<ArcGISServerService> MapServerCollection { get; set; }
    public List<ArcGISServerGeocodeService> GeocodeServerCollection { get; set; }
    public List<WMSServiceLayer> WMSLayerCollection { get; set; }
    public List<WMTSService> WMTSLayerCollection { get; set; }
    public List<SQLLayer> SQLLayersCollection { get; set; }
}

/*
 * The whole catalog as one serializable object, with one list per kind of source; every list
 * starts empty, so a new catalog has empty lists rather than null.
 */
using System.Collections.Generic;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.GeoRSS;
using WELNEVEL.CatalogModel.Model.JSON;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.CatalogModel.Model.WMSModel;
using WELNEVEL.CatalogModel.Model.WMTSModel;
using WELNEVEL.CatalogModel.Model.XML;

namespace WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;

public class CatalogSerializeObject
{
    /// <summary>
    /// ArcGIS servers are stored here as serialize objects, where OldCatalogSerializeObject keeps
    /// plain strings.
    /// </summary>
    public List<ArcGisServerSerializeObject> ArcGisServerColletion { get; set; } = new List<ArcGisServerSerializeObject>();
    public List<LocalTiledSerializeObject> LocalTileCacheCollection { get; set; } = new List<LocalTiledSerializeObject>();
    public List<TiledMapServiceSerializeObject> TiledMapServiceCollection { get; set; } = new List<TiledMapServiceSerializeObject>();
    public List<ArcGISServerService> MapServerCollection { get; set; } = new List<ArcGISServerService>();
    public List<ArcGISServerGeocodeService> GeocodeServerCollection { get; set; } = new List<ArcGISServerGeocodeService>();
    public List<WMSServiceLayer> WMSLayerCollection { get; set; } = new List<WMSServiceLayer>();
    public List<WMTSService> WMTSLayerCollection { get; set; } = new List<WMTSService>();
    public List<SQLLayer> SQLLayersCollection { get; set; } = new List<SQLLayer>();
    /// <summary>
    /// The JSON, XML, GeoRSS and vector tiled collections have no counterpart in
    /// OldCatalogSerializeObject.
    /// </summary>
    public List<JSONLayer> JSONLayersCollection { get; set; } = new List<JSONLayer>();
    public List<XMLLayer> XMLLayersCollection { get; set; } = new List<XMLLayer>();
    public List<GeoRSSService> GeoRSSCollection { get; set; } = new List<GeoRSSService>();
    public List<VectorTiledMapServiceSerializeObject> VectorTiledMapServiceCollection { get; set; } = new List<VectorTiledMapServiceSerializeObject>();
}

/*
 * Holds the admin catalog plugin's settings as twelve lists of catalog sources: ArcGIS servers,
 * tile caches, tiled and vector tiled map services, WMS and WMTS services, geocode and map
 * servers, and SQL, JSON, XML and GeoRSS layers. The constructor fills every list with an empty
 * instance. Plugin metadata comes from the dependency injection container, and no settings control
 * is supplied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.CatalogModel.Model.GeoRSS;
using WELNEVEL.CatalogModel.Model.JSON;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.CatalogModel.Model.WMSModel;
using WELNEVEL.CatalogModel.Model.WMTSModel;
using WELNEVEL.CatalogModel.Model.XML;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.AdminCatalogPlugin
{
    public class AdminCatalogPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        public override event PropertyChangedEventHandler PropertyChanged;

        public override IPluginInfo GetPluginInfo()
        {
            // GetService returns null when AdminCatalogPlugin is not registered, so callers
            // receive null plugin info rather than an exception.
            return ServiceProvider.GetService<AdminCatalogPlugin>();
        }

        public override UserControl GetControl()
        {
            // Returning null means the plugin provides no custom user control for editing these
            // settings.
            return null;
        }

        /// <summary>
        /// Left empty because the constructor's list setup is the only default state these
        /// properties need.
        /// </summary>
        public override void SetDefaultValues()
        {
        }

        /// <summary>
        ///     Properties with a lesser browsable attribute
        ///     are not shown in the property view of MapSuite Tool plugin.
        /// </summary>
        #region properties

        [Browsable(false)]
        public List<ArcGisServerSerializeObject> ArcGisServers { get; set; }
        [Browsable(false)]
        public List<LocalTiledSerializeObject> LocalTileCacheList { get; set; }
        [Browsable(false)]
        public List<TiledMapServiceSerializeObject> TiledMapServiceList { get; set; }
        [Browsable(false)]
        public List<VectorTiledMapServiceSerializeObject> VectorTiledMapServiceList { get; set; }
        [Browsable(false)]
        public List<WMSServiceLayer> WMSLayerList { get; set; }
        [Browsable(false)]
        public List<WMTSService> WMTSServicesList { get; set; }
        [Browsable(false)] 
        public List<ArcGISServerGeocodeService> GeocodeServerList { get; set; }
        [Browsable(false)] 
        public List<ArcGISServerService> MapServerList { get; set; }
        [Browsable(false)]
        public List<SQLLayer> SQLLayers { get; set; }
        [Browsable(false)]
        public List<JSONLayer> JSONLayers { get; set; }
        [Browsable(false)]
        public List<XMLLayer> XMLLayers { get; set; }
        [Browsable(false)]
        public List<WELNEVEL.CatalogModel.Model.GeoRSS.GeoRSSService> GeoRSSList { get; set; }

        #endregion

        public AdminCatalogPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            // Each list starts empty rather than null, so callers can add items or iterate
            // straight away without a null check.
            ArcGisServers = new List<ArcGisServerSerializeObject>();
            LocalTileCacheList = new List<LocalTiledSerializeObject>();
            TiledMapServiceList = new List<TiledMapServiceSerializeObject>();
            VectorTiledMapServiceList = new List<VectorTiledMapServiceSerializeObject>();
            WMSLayerList = new List<WMSServiceLayer>();
            WMTSServicesList = new List<WMTSService>();
            GeocodeServerList = new List<ArcGISServerGeocodeService>();
            MapServerList = new List<ArcGISServerService>();
            SQLLayers = new List<SQLLayer>();
            JSONLayers = new List<JSONLayer>();
            GeoRSSList = new List<GeoRSSService>();
            XMLLayers = new List<XMLLayer>();

            // Called after all twelve lists exist, so defaults set here could rely on them. As a
            // virtual call from the constructor, it would run a derived override before that
            // subclass's constructor body.
            SetDefaultValues();
        }
    }
}

/*
 * Factory methods each build one basemap layer, either a WMTS layer, a web tiled layer or an
 * ArcGIS tiled service layer. All of them give the layer the same Id string and attach the same
 * two static load handlers before returning it. The first two methods are marked obsolete, so the
 * compiler warns at every call to them.
 */
using System;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;


namespace WELNEVEL.Commons.EsriUtils
{
    public class PredefinedBasemaps
    {
        [Obsolete("nepoužívat pokud není důvod")]
        public static Layer CreateWelnevelLayerWmtsJtsk()
        {
            // The two strings pick the layer and the tile matrix set from the capabilities
            // document.
            var layer = new WmtsLayer(
                new Uri("https://services7-c.tileprovider.example/mapproxy/wmts/1.0.0/WMTSCapabilities.xml"),
                "tmce5514", "jtsk")
            {
                Id = "5f789b4f-b02d-4b32-a395-346117a850b8"
            };
            layer.Loaded += Layer_Loaded;
            layer.LoadStatusChanged += Layer_LoadStatusChanged;

            return layer;
        }

        [Obsolete("nepoužívat pokud není důvod")]
        public static Layer CreateWelnevelLayerWebTileWgs()
        {
            // The runtime fills {level}/{col}/{row} for each tile it requests.
            var layer =
                new WebTiledLayer(
                    "https://services7.tileprovider.example/tileserver/styles/tmce/{level}/{col}/{row}.png")
                {
                    Id = "5f789b4f-b02d-4b32-a395-346117a850b8", Name = "tmce"
                };
            layer.Loaded += Layer_Loaded;
            layer.LoadStatusChanged += Layer_LoadStatusChanged;

            return layer;
        }

        /// <summary>
        /// This is the only factory here that is not marked obsolete.
        /// </summary>
        public static Layer CreateIzsCrBasemapLayer()
        {
            var layer =
                new ArcGISTiledLayer(
                    new Uri("https://gis.izscr.cz/arcgis/rest/services/base_maps/vektor_cr/MapServer"))
                {
                    Id = "5f789b4f-b02d-4b32-a395-346117a850b8", Name = "vektor_cr"
                };
            layer.Loaded += Layer_Loaded;
            layer.LoadStatusChanged += Layer_LoadStatusChanged;

            return layer;
        }

        /// <summary>
        /// All layers built here share this handler and Layer_Loaded; the sender tells which layer
        /// raised the event.
        /// </summary>
        private static void Layer_LoadStatusChanged(object sender, LoadStatusEventArgs e)
        {
        }

        private static void Layer_Loaded(object sender, EventArgs e)
        {
        }
    }
}

/*
 * Keeps one graphics overlay on the map for the plugin's markers. It creates and registers the
 * overlay when imports are satisfied. The Show methods load an embedded picture symbol and add a
 * marker tagged by a "type" attribute, and the Remove methods delete markers by that tag.
 * OnImportsSatisfied must run first, because every other method uses GoogleStreetViewOverlay.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using WELNEVEL.Commons.EsriUtils.Symbols;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Colors = System.Windows.Media.Colors;

namespace WELNEVEL.StreetViewPlugin
{
    public class MapVisualizer : IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        private IMapPlugin _mapPlugin;

        public MapVisualizer(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public GraphicsOverlay GoogleStreetViewOverlay { get; set; }

        public void OnImportsSatisfied()
        {
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();

            CreateStreetViewOverlay();
        }


        private void CreateStreetViewOverlay()
        {
            GoogleStreetViewOverlay = new GraphicsOverlay()
            {
                Id = "google-street-view-overlay"
            };

            // When no map plugin is resolved, the overlay is still created but is not registered
            // with any map.
            _mapPlugin?.RegisterLayer(GoogleStreetViewOverlay);
        }

        public async Task ShowSymbolPanoramaAsync(MapPoint mapPoint, double heading)
        {
            RemoveGraphicPanorama();


            var assembly = Assembly.GetExecutingAssembly();

            var eyeSymbol =
                await SymbolsUtils.GetPictureMarkerSymbolAsync(
                    "WELNEVEL.StreetViewPlugin.Images.Symbols.eye-solid-seznam.png", assembly);

            // The marker copies only X and Y and gives them the spatial reference created from
            // 5514, whatever reference the incoming point had.
            var eyeGraphic = new Graphic(new MapPoint(mapPoint.X, mapPoint.Y, SpatialReference.Create(5514)),
                eyeSymbol);

            eyeGraphic.Attributes["type"] = "panorama"; //visual kvuli odstraneni  

            //Put in the collection
            GoogleStreetViewOverlay.Graphics.Add(eyeGraphic);
        }

        public async Task ShowSymbolStreetViewAsync(MapPoint mapPoint, double heading)
        {
            // Earlier street-view markers are removed before the awaited symbol load, and the new
            // marker is added after it.
            RemoveGraphicStreetView();

            var assembly = Assembly.GetExecutingAssembly();

            var eyeSymbol =
                await SymbolsUtils.GetPictureMarkerSymbolAsync(
                    "WELNEVEL.StreetViewPlugin.Images.Symbols.eye-solid-google.png", assembly);

            var eyeGraphic = new Graphic(new MapPoint(mapPoint.X, mapPoint.Y, SpatialReference.Create(5514)),
                eyeSymbol);

            eyeGraphic.Attributes["type"] = "streetview"; //visual kvuli odstraneni  

            //Put in the collection
            GoogleStreetViewOverlay.Graphics.Add(eyeGraphic);
        }


        public void RemoveGraphicPanorama()
        {
            // ToList copies the matches first so the Graphics collection is not changed while it
            // is being enumerated. Graphics without a "type" attribute are left alone.
            GoogleStreetViewOverlay.Graphics.Where(x =>
                    x.Attributes.ContainsKey("type") && x.Attributes["type"].ToString() == "panorama")
                .ToList()
                .ForEach(x => GoogleStreetViewOverlay.Graphics.Remove(x));
        }

        public void RemoveGraphicStreetView()
        {
            GoogleStreetViewOverlay.Graphics.Where(x =>
                    x.Attributes.ContainsKey("type") && x.Attributes["type"].ToString() == "streetview")
                .ToList()
                .ForEach(x => GoogleStreetViewOverlay.Graphics.Remove(x));
        }
    }
}

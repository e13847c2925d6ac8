/*
 * Maintains two map graphics overlays for routing: one holds stop markers whose symbol is chosen
 * by a stop-type attribute, the other holds the computed route line. When imports are satisfied,
 * it resolves the plugin properties and the map plugin from the service provider, then builds both
 * overlays and registers them with the map. Callers then add, move and remove stops by their
 * ROUTE_TYPE value, read them back as point lists in overlay order, and draw or zoom to the route.
 * Because stops are returned in the overlay's graphic order, where a stop is inserted decides its
 * place in the route.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using WELNEVEL.Commons.EsriUtils.Extensions;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.RoutingPlugin.Graphics;
using WELNEVEL.RoutingPlugin.Model;

namespace WELNEVEL.RoutingPlugin
{
    public class RoutingMapVisualizer(IServiceProvider serviceProvider) : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Attribute key set on each stop graphic by AddStop; its value is the StopType name, which
        /// the renderer and every lookup here compare against.
        /// </summary>
        public const string ROUTE_TYPE = "ROUTE_TYPE";

        private readonly IServiceProvider _serviceProvider = serviceProvider;
        private IMapPlugin? _mapPlugin;
        private RoutingPluginProperties? _properties;

        private GraphicsOverlay? _stopsOverlay;
        private GraphicsOverlay? _routeOverlay;

        public int StopsCount => _stopsOverlay?.Graphics.Count ?? 0;
        /// <summary>
        /// Relies on every stop graphic carrying ROUTE_TYPE, as AddStop guarantees, since the
        /// indexer is read for each graphic.
        /// </summary>
        public int StopsCountWithoutNearest => _stopsOverlay?.Graphics.Where(p => !p.Attributes[ROUTE_TYPE].Equals(StopType.NearestStop.ToString())).Count() ?? 0;
        public GraphicsOverlay? StopsOverlay { get => _stopsOverlay; }
        public GraphicsOverlay? RouteOverlay { get => _routeOverlay; }

        /// <summary>
        /// The stops overlay is assigned before the first await, but its renderer, its map
        /// registration and the whole route overlay follow the awaited image loads, so the route
        /// overlay stays null until those finish.
        /// </summary>
        public async void OnImportsSatisfied()
        {
            _properties = _serviceProvider.GetService<RoutingPluginProperties>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            await CreateRoutingOverLayers();
        }

        /// <summary>
        /// Builds one renderer for all stops: graphics whose ROUTE_TYPE matches a unique value get
        /// that image, and any other value falls back to the default composite symbol.
        /// </summary>
        private async Task CreateRoutingOverLayers()
        {
            _stopsOverlay = new GraphicsOverlay() { Id = "Routing_stops" };
            var assembly = Assembly.GetAssembly(typeof(RoutingPlugin));

            UniqueValueRenderer renderer = new();
            // The default layers a red cross over an orange image, so the exact point stays marked
            // under the picture.
            CompositeSymbol symbol = new(new List<Symbol>
                {
                    new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Cross, Color.Red, 10),
                    (await GetPictureMarkerSymbol(assembly!, $"{typeof(RoutingPlugin).Namespace}.Symbols.orangeShadow.png", 60, 60, 0, 22))!
                });
            renderer.DefaultSymbol = symbol;
            // The renderer reads ROUTE_TYPE from each graphic and matches it against the last
            // argument of each unique value, which is the StopType name.
            renderer.FieldNames.Add(ROUTE_TYPE);

            renderer.UniqueValues.Add(new(
                "start stop",
                "start",
                await GetPictureMarkerSymbol(assembly!, $"{typeof(RoutingPlugin).Namespace}.Symbols.greenShadow.png", 60, 60, 0, 22),
                StopType.StartStop.ToString()
                ));
            renderer.UniqueValues.Add(new(
                "end stop",
                "end",
                await GetPictureMarkerSymbol(assembly!, $"{typeof(RoutingPlugin).Namespace}.Symbols.redShadow.png", 60, 60, 0, 22),
                StopType.EndStop.ToString()
                ));
            renderer.UniqueValues.Add(new(
                "mid stop",
                "mid",
                await GetPictureMarkerSymbol(assembly!, $"WELNEVEL.RoutingPlugin.Symbols.orangeShadow.png", 60, 60, 0, 22),
                StopType.MidStop.ToString()
                ));
            renderer.UniqueValues.Add(new(
                "nearest stop",
                "nearest",
                await GetPictureMarkerSymbol(assembly!, $"WELNEVEL.RoutingPlugin.Symbols.purpleShadow.png", 60, 60, 0, 22),
                StopType.NearestStop.ToString()
                ));

            _stopsOverlay.Renderer = renderer;
            // Only the route overlay gets popup content, bound by its Id to a RouteMaptip.
            _mapPlugin?.RegisterLayer(_stopsOverlay);

            _routeOverlay = new() { Id = "Routing_route" };
            _mapPlugin?.RegisterLayer(_routeOverlay);
            _mapPlugin?.RegisterPopupContent(_routeOverlay.Id, new RouteMaptip());
        }

        /// <summary>
        /// Looks the image up as an embedded resource by its full manifest name and returns null
        /// when the assembly or the resource is missing, instead of throwing.
        /// </summary>
        static async Task<PictureMarkerSymbol?> GetPictureMarkerSymbol(Assembly assembly, string image, double width, double height, double offsetX, double offsetY)
        {
            if (assembly is null)
                return null;

            Stream? resourceStreamRGB = assembly.GetManifestResourceStream(image);
            if (resourceStreamRGB == null)
                return null;
            var pictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(resourceStreamRGB);
            pictureMarkerSymbol.Width = width;
            pictureMarkerSymbol.Height = height;
            pictureMarkerSymbol.OffsetX = offsetX;
            pictureMarkerSymbol.OffsetY = offsetY;
            return pictureMarkerSymbol;
        }

        /// <summary>
        /// Moves the first stop of this type if one exists; otherwise it adds a new one. For a mid
        /// stop, the last end stop is taken out and put back after the new stop so it stays last;
        /// for example, [start, end] becomes [start], then [start, mid], then [start, mid, end].
        /// </summary>
        public void AddOrUpdate(StopType type, MapPoint mapPoint)
        {
            var graphic = _stopsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[ROUTE_TYPE].Equals(type.ToString()));

            if (graphic is null)
            {
                Graphic? oldEndGraphic = null;
                if (type == StopType.MidStop)
                {
                    oldEndGraphic = _stopsOverlay?.Graphics.LastOrDefault(x => x.Attributes[ROUTE_TYPE].Equals(StopType.EndStop.ToString()));
                    if (oldEndGraphic is not null)
                        _stopsOverlay?.Graphics.Remove(oldEndGraphic);
                }

                AddStop(new MapStop { X = mapPoint.X, Y = mapPoint.Y, StopType = type });

                if (type == StopType.MidStop && oldEndGraphic is not null)
                    _stopsOverlay?.Graphics.Add(oldEndGraphic);
            }
            else

                graphic.Geometry = mapPoint;
        }

        /// <summary>
        /// Clears the overlay first, so the route overlay holds one route graphic at a time.
        /// </summary>
        public void AddRoute(Polyline polyline, string routeTime, string routeLenght)
        {
            _routeOverlay?.Graphics.Clear();

            // Uses the configured colour, or purple when no properties were resolved, and copies
            // its ARGB channels into a System.Drawing colour for a 4-wide solid line.
            System.Windows.Media.Color? fillColor = _properties?.RouteColor ?? System.Windows.Media.Colors.Purple;

            Graphic routeGraphic = new()
            {
                Geometry = polyline,
                Symbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.FromArgb(fillColor.Value.A, fillColor.Value.R, fillColor.Value.G, fillColor.Value.B), 4)
            };
            // Stores the time and length text on the route graphic as "Time" and "Length"
            // attributes.
            routeGraphic.Attributes.Add("Time", routeTime);
            routeGraphic.Attributes.Add("Length", routeLenght);
            _routeOverlay?.Graphics.Add(routeGraphic);
        }

        /// <summary>
        /// Mid stops always add a new graphic, so there can be several; any other type moves the
        /// first existing graphic of that type, so repeated calls keep one.
        /// </summary>
        public void AddStop(MapStop mapStop)
        {
            var graphic = _stopsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[ROUTE_TYPE].ToString() == mapStop.StopType.ToString());

            if (graphic is null || mapStop.StopType == StopType.MidStop)
            {
                graphic = new()
                {
                    Geometry = new MapPoint(mapStop.X, mapStop.Y)
                };
                graphic.Attributes.Add(ROUTE_TYPE, mapStop.StopType.ToString());
                // A start stop goes first, so GetStops keeps it first when an end stop already exists.
                if (mapStop.StopType == StopType.StartStop)
                    _stopsOverlay?.Graphics.Insert(0, graphic);
                else
                    _stopsOverlay?.Graphics.Add(graphic);
            }
            else
            {
                graphic.Geometry = new MapPoint(mapStop.X, mapStop.Y);
            }
        }

        public void ClearAllStops()
        {
            _stopsOverlay?.Graphics.Clear();
        }

        public void ClearRoute()
        {
            _routeOverlay?.Graphics.Clear();
        }

        public Graphic? GetStop(StopType type)
        {
            return _stopsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[ROUTE_TYPE].Equals(type.ToString()));
        }

        /// <summary>
        /// Returns points in overlay order, nearest stops included; the result is null while the
        /// overlay is not yet created.
        /// </summary>
        public List<MapPoint>? GetStops()
        {
            return _stopsOverlay?.Graphics.Select(x => x.Geometry as MapPoint).ToList();
        }

        /// <summary>
        /// The same ordered list as GetStops, without nearest stops, for callers that route only
        /// through the user's own stops.
        /// </summary>
        public List<MapPoint>? GetStopsWithoutNearest()
        {
            return _stopsOverlay?.Graphics.Where(p => !p.Attributes[ROUTE_TYPE].Equals(StopType.NearestStop.ToString())).Select(x => x.Geometry as MapPoint).ToList();
        }

        /// <summary>
        /// True only when a polyline graphic is present, and false before the route overlay exists.
        /// </summary>
        public bool HasRoute()
        {
            return _routeOverlay?.Graphics.Any(x => x.Geometry is Polyline) ?? false;
        }

        /// <summary>
        /// Takes the last end stop, matching the one AddOrUpdate keeps at the end of the list.
        /// </summary>
        public void RemoveEndStop()
        {
            var graphic = _stopsOverlay!.Graphics.LastOrDefault(x => x.Attributes[ROUTE_TYPE].Equals(StopType.EndStop.ToString()));
            _stopsOverlay.Graphics.Remove(graphic!);
        }

        public void RemoveStartStop()
        {
            Graphic? graphic = _stopsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[ROUTE_TYPE].Equals(StopType.StartStop.ToString()));
            _stopsOverlay?.Graphics.Remove(graphic!);
        }

        /// <summary>
        /// Passes the route overlay's extent, expanded by a factor of 2, to the map plugin's zoom.
        /// </summary>
        public async Task ZoomToRoute()
        {
            Envelope? env = _routeOverlay?.Extent?.Expand(2);
            await (_mapPlugin?.ZoomToAsync(env!))!;
        }

        public void RemoveStop(StopType stopType)
        {
            // Unlike the other lookups, a null attribute value counts as no match here, and only
            // the first matching stop is removed.
            var graphic = _stopsOverlay?.Graphics.FirstOrDefault(graphic => graphic.Attributes[ROUTE_TYPE]?.Equals(stopType.ToString()) ?? false);
            if (graphic is not null)
                _stopsOverlay!.Graphics.Remove(graphic);
        }
    }
}

using System;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.DirectionInfoPlugin.Graphics;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Color = System.Drawing.Color;

namespace WELNEVEL.DirectionInfoPlugin
{
    /// <summary>
    /// Draws the closest-facility routes and their origin points on one overlay, whose map tip is
    /// RouteMapTipControl.
    /// </summary>
    public class MapVisualizer : IPartImportsSatisfiedNotification
    {
        private const string RouteGraphicsLayerId = "DirectionRouteGraphicsLayer";

        private readonly IServiceProvider _serviceProvider;

        public GraphicsOverlay RouteGraphicsOverlay { get; private set; }

        public MapVisualizer(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public void OnImportsSatisfied()
        {
            RouteGraphicsOverlay = new GraphicsOverlay { Id = RouteGraphicsLayerId };
            var mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            mapPlugin?.RegisterLayer(RouteGraphicsOverlay);
            mapPlugin?.RegisterPopupContent(RouteGraphicsOverlay.Id, new RouteMapTipControl());
        }

        public void ClearRoute()
        {
            RouteGraphicsOverlay?.Graphics.Clear();
        }

        /// <summary>
        /// Removes the routes of the direction and, unless told otherwise, its origin point too.
        /// </summary>
        public void ClearRoute(Direction direction, bool clearMapPoint = true)
        {
            if (RouteGraphicsOverlay == null)
            {
                return;
            }

            foreach (var graphic in direction.RouteGraphics.ToList())
            {
                RouteGraphicsOverlay.Graphics.Remove(graphic);
            }

            if (clearMapPoint && direction.MapPointGraphic != null)
            {
                RouteGraphicsOverlay.Graphics.Remove(direction.MapPointGraphic);
                direction.MapPointGraphic = null;
            }
        }

        public Graphic ShowMapPoint(MapPoint mapPoint, Color color)
        {
            var graphic = new Graphic(mapPoint, new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, color, 12));
            RouteGraphicsOverlay?.Graphics.Add(graphic);
            return graphic;
        }

        public void ShowRoute(Graphic graphic)
        {
            RouteGraphicsOverlay?.Graphics.Add(graphic);
        }
    }
}

/*
 * Keeps callers and their lines to incidents drawn on two graphics layers. Initialized supplies
 * the model and the layers, and must run before any other public method. SetCaller maps an
 * incoming Caller to a CallerAml and converts its point. It marks that caller's earlier positions
 * as no longer newest, adds a point graphic and, when an incident is given, draws or moves one
 * line from the caller to that incident. IncidentChanged and UpdateGeometry later redraw those
 * lines from each caller's newest position, and RemoveCaller clears a caller's model entries and
 * graphics. The graphic-id counter and a colour-keyed symbol cache are shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using AutoMapper;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using OrGisPlugin.Graphics;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.EsriUtils.XamlSymbol;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Color = System.Drawing.Color;
using Geometry = Esri.ArcGISRuntime.Geometry.Geometry;
using Polyline = Esri.ArcGISRuntime.Geometry.Polyline;

namespace WELNEVEL.OrGISPlugin.ViewModels
{
    public class CallerAmlViewModel : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// SetCaller takes the current value and then increments it, so the first caller gets 0 and
        /// the next gets 1. UpdateGraphic uses this id to find a position's point graphic.
        /// </summary>
        private int _lastGraphicId;

        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Point graphics carry CallerId and GraphicId, and line graphics carry IncidentId and
        /// CallerId. Lookups cast ids back to long, but GraphicId back to int.
        /// </summary>
        private const string IncidentId = "IncidentId";
        private const string CallerId = "CallerId";
        private const string GraphicId = "GraphicId";


        private readonly IMapper _mapper;

        private MapVisualizer _mapVisualizer;

        private OrModel _orModel;

        /// <summary>
        /// One rendered picture per brush colour, reused by every newest-position marker with that
        /// colour.
        /// </summary>
        private readonly Dictionary<string, PictureMarkerSymbol> _usedSymbols = new Dictionary<string, PictureMarkerSymbol>();

        public CallerAmlViewModel(
            IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            // Only the Caller-to-CallerAml map is configured. Brush, IsLast, ids and converted
            // coordinates are filled in afterwards by SetCaller.
            var mapper = new MapperConfiguration(x =>
            {
                x.CreateMap<Caller, CallerAml>();
            });
            _mapper = mapper.CreateMapper();
        }

        public void OnImportsSatisfied()
        {
        }

        /// <summary>
        /// Returns early when no line is tied to this incident. Otherwise it redraws those lines
        /// against the incident's current point.
        /// </summary>
        public void IncidentChanged(long incidentId)
        {
            if (!_mapVisualizer.CallerAmlLineGraphicsLayer.Graphics.Any())
            {
                return;
            }

            if (_mapVisualizer.CallerAmlLineGraphicsLayer.Graphics.FirstOrDefault(x =>
                    (long)x.Attributes[IncidentId] == incidentId) is not { } graphic)
            {
                return;
            }

            UpdateGeometry(incidentId);

        }

        /// <summary>
        /// Both fields are dereferenced by every other public method without checks.
        /// </summary>
        public void Initialized(OrModel orModel, MapVisualizer mapVisualizer)
        {
            _orModel = orModel; 
            _mapVisualizer = mapVisualizer;
        }

        /// <summary>
        /// Removes every stored position with this id, not just the newest, and every matching
        /// point graphic. Only the first matching line is removed. ToList copies each match set
        /// before removing, so no collection changes while it is being enumerated.
        /// </summary>
        public void RemoveCaller(long id)
        {
            _orModel.CallersAml.Where(x => x.Id == id).ToList().ForEach(x => _orModel.CallersAml.Remove(x));
            _mapVisualizer.CallerAmlGraphicsLayer.Graphics.Where(x => (long)x.Attributes[CallerId] == id).ToList().ForEach(x => _mapVisualizer.CallerAmlGraphicsLayer.Graphics.Remove(x));
            _mapVisualizer.CallerAmlLineGraphicsLayer.Graphics.Remove(
                _mapVisualizer.CallerAmlLineGraphicsLayer.Graphics.FirstOrDefault(x => (long)x.Attributes[CallerId] == id));
        }

        public void SetCaller(Caller caller, SolidColorBrush brush, long? incidentId)
        {
            var callerAml = _mapper.Map<CallerAml>(caller);
            callerAml.Brush = brush;
            callerAml.IsLast = true;
            callerAml.IncidentId = incidentId;
            // Post-increment: this caller gets the current counter value.
            callerAml.GraphicId = _lastGraphicId++;
            var point = caller.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
            // X and Y stored on callerAml, and used for the point and line, are the converted
            // values, not the incoming ones.
            CoordinateNormalizer.ConvertToSjtsk((double)point.X, (double)point.Y, out var x, out var y);
            callerAml.X = x;
            callerAml.Y = y;
            var mapPoint = new MapPoint(x, y);
            // This must run before the Add below. Otherwise the new entry, which has the same Id
            // and IsLast true, would be demoted as well. Each demoted position gets its graphic
            // redrawn as a plain circle.
            _orModel.CallersAml.Where(c => c.Id == caller.Id && c.IsLast).ForEach(c =>
            {
                c.IsLast = false;
                UpdateGraphic(c);
            });
            _orModel.CallersAml.Add(callerAml);

            var graphic = new Graphic(mapPoint)
            {
                Symbol = CreateOrGetSymbol(callerAml),
                Attributes =
                {
                    [CallerId] = callerAml.Id,
                    [GraphicId] = callerAml.GraphicId,
                    ["Fullname"] = callerAml.Fullname,
                    ["Number"] = callerAml.Number
                }
            };
            _mapVisualizer.CallerAmlGraphicsLayer.Graphics.Add(graphic);

            // A caller without an incident only gets a point.
            if (callerAml.IncidentId.HasValue)
            {
                CreateOrUpdateMapLine(callerAml);
            }
        }

        private void UpdateGraphic(CallerAml callerAml)
        {
            // Returns silently if the position has no point graphic.
            if (_mapVisualizer.CallerAmlGraphicsLayer.Graphics.FirstOrDefault(x => (int)x.Attributes[GraphicId] == callerAml.GraphicId) is not { } graphic)
            {
                return;
            }

            var symbol = CreateOrGetSymbol(callerAml);

            graphic.Symbol = symbol;
        }

        private Symbol CreateOrGetSymbol(CallerAml item)
        {
            // Older positions get a new, uncached 10-point circle in the brush colour with a white
            // outline.
            if (!item.IsLast)
            {
                return new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, item.Brush.ToColor(), 10)
                {
                    Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.White, 1)
                };
            }

            // The key depends only on the colour. For example, opaque red gives ToArgb -65536, so
            // the key is "-65536".
            var key = $"{item.Brush.ToColor().ToArgb()}";
            if (_usedSymbols.ContainsKey(key))
            {
                return _usedSymbols[key];
            }

            // Renders the symbol control template with this item to an image, once per colour.
            var imageStream = XamlToBitmapConverter.GetImageData(item, _mapVisualizer.CallerAmlSymbolControlTemplate);
            var source = new PictureMarkerSymbol(new RuntimeImage(imageStream));
            source.OffsetY = 20;

            _usedSymbols.Add(key, source);
            return source;
        }

        /// <summary>
        /// Returns when the incident is not among the handled incidents. Each caller id has at most
        /// one line, found by CallerId. It is created with the caller's colour on first need, and
        /// later calls overwrite its geometry and IncidentId, so the line follows the caller to a
        /// new incident.
        /// </summary>
        private void CreateOrUpdateMapLine(CallerAml caller)
        {
            if (_orModel.AllHandledIncidents
                    .FirstOrDefault(x => x.Id == caller.IncidentId) is not { } incident)
            {
                return;
            }

            var geometry = GetGeometry(caller, incident);

            if (_mapVisualizer.CallerAmlLineGraphicsLayer.Graphics
                    .FirstOrDefault(x => (long)x.Attributes[CallerId] == caller.Id) is not { } graphic)
            {
                graphic = new Graphic();
                graphic.Symbol = GetSymbol(caller.Brush);
                _mapVisualizer.CallerAmlLineGraphicsLayer.Graphics.Add(graphic);
            }

            graphic.Geometry = geometry;
            graphic.Attributes[IncidentId] = caller.IncidentId;
            graphic.Attributes[CallerId] = caller.Id;
        }

        private Symbol GetSymbol(SolidColorBrush brush)
        {
            // CallerLine builds a new symbol on each read, so recolouring it changes only this
            // line.
            var lineSymbol = OrGisSymbols.CallerLine;
            lineSymbol.Color = brush.ToColor();

            return lineSymbol;
        }

        private Geometry GetGeometry(CallerAml caller, MapFeature incident)
        {
            // The incident's coordinates are used as stored, without the conversion that SetCaller
            // applies to caller points.
            var pointIncident = incident.DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

            return new Polyline(
                new List<MapPoint>(){new MapPoint(caller.X, caller.Y), new MapPoint((double)pointIncident.X, (double)pointIncident.Y)});
        }


        /// <summary>
        /// Returns when the incident is not handled.
        /// </summary>
        private void UpdateGeometry(long incidentId)
        {
            if (_orModel.AllHandledIncidents.FirstOrDefault(x =>
                    x.Id == incidentId) is not { } incident)
            {
                return;
            }

            // Each line tied to this incident starts at the newest position of its own caller.
            foreach (var graphic in _mapVisualizer.CallerAmlLineGraphicsLayer.Graphics
                         .Where(x => (long)x.Attributes[IncidentId] == incidentId))
            {
                // Only the newest position of the line's caller that is tied to this incident is
                // used. If none is found, the line keeps its old geometry.
                if (_orModel.CallersAml.FirstOrDefault(x => x.IsLast && x.IncidentId == incidentId && x.Id == (long)graphic.Attributes[CallerId]) is { } callerAml)
                {
                    graphic.Geometry = GetGeometry(callerAml, incident);
                }
            }
        }

    }
}

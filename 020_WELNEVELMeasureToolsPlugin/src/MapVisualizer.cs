/*
 * Draws a live distance or area measurement on the map from the points held by MeasureModel.
 * OnImportsSatisfied must run first: it resolves the model, builds one overlay of five reusable
 * graphics and registers it with the map plugin. The update methods then read MapPointsToDraw and
 * only swap geometry and label symbols. UpdatePolyline writes the rounded line length back into
 * the model, and UpdateRubberPolyline adds its live segment to that total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.MeasureToolsPlugin.Model;
using Color = System.Drawing.Color;
using HorizontalAlignment = Esri.ArcGISRuntime.Symbology.HorizontalAlignment;
using VerticalAlignment = Esri.ArcGISRuntime.Symbology.VerticalAlignment;

namespace WELNEVEL.MeasureToolsPlugin
{
    /// <summary>
    /// Draws the running measurement from the points of MeasureModel on one overlay: the measured
    /// line, the rubber line to the cursor, the measured area and two labels (length and area).
    /// </summary>
    public class MapVisualizer : IPartImportsSatisfiedNotification
    {
        private const string MeasureGraphicsLayerId = "MeasureGraphicsLayer";

        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Stays null until OnImportsSatisfied runs, so any update method called before that fails
        /// on it.
        /// </summary>
        private MeasureModel _measureModel;

        private readonly Graphic _lineGraphic = new() { Symbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Red, 2) };
        private readonly Graphic _rubberLineGraphic = new() { Symbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Dash, Color.Red, 2) };
        private readonly Graphic _areaGraphic = new()
        {
            Symbol = new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, Color.FromArgb(60, Color.Red), new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Red, 2))
        };
        /// <summary>
        /// ZIndex 9 lifts both labels above the line and area graphics, which keep the default
        /// ZIndex; SetLabel gives them their symbols later.
        /// </summary>
        private readonly Graphic _lengthLabelGraphic = new() { ZIndex = 9 };
        private readonly Graphic _areaLabelGraphic = new() { ZIndex = 9 };

        public GraphicsOverlay MeasureGraphicsOverlay { get; private set; }

        public MapVisualizer(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public void OnImportsSatisfied()
        {
            _measureModel = _serviceProvider.GetService<MeasureModel>();

            MeasureGraphicsOverlay = new GraphicsOverlay { Id = MeasureGraphicsLayerId };
            // These five graphics are added once and reused; the updates replace only their
            // geometry and symbols.
            foreach (var graphic in new[] { _areaGraphic, _lineGraphic, _rubberLineGraphic, _lengthLabelGraphic, _areaLabelGraphic })
            {
                MeasureGraphicsOverlay.Graphics.Add(graphic);
            }

            // Without a registered map plugin the overlay is built but never shown.
            _serviceProvider.GetService<IMapPlugin>()?.RegisterLayer(MeasureGraphicsOverlay);
        }

        /// <summary>
        /// The line through the clicked points; its length becomes the model's complete distance.
        /// </summary>
        public void UpdatePolyline()
        {
            var points = _measureModel.MapPointsToDraw.ToList();
            _lineGraphic.Geometry = new Polyline(points);
            // The length is planar, in the map's units taken as metres; for example, 1234.6 rounds
            // to 1235. There must be at least one point, since Last throws on an empty list.
            _measureModel.CompleteDistanceInMeters = (int)Math.Round(GeometryEngine.Length(_lineGraphic.Geometry));
            SetLabel(_lengthLabelGraphic, points.Last(), LengthText(_measureModel.CompleteDistanceInMeters));
        }

        /// <summary>
        /// The line from the last point to the cursor, labelled with the complete distance plus this
        /// segment (in circle mode the complete distance is 0, so the label is the radius).
        /// </summary>
        public void UpdateRubberPolyline(MapPoint position)
        {
            var last = _measureModel.MapPointsToDraw.Last();
            _rubberLineGraphic.Geometry = new Polyline(new[] { last, position });
            // A drawn point is needed. The label is the stored whole-metre total plus the
            // unrounded live segment.
            SetLabel(_lengthLabelGraphic, position, LengthText(_measureModel.CompleteDistanceInMeters + Distance(last, position)));
        }

        /// <summary>
        /// The circle around the first point through the cursor, labelled with its area.
        /// </summary>
        public void UpdateCircleArea(MapPoint position)
        {
            var center = _measureModel.MapPointsToDraw.First();
            // The buffer radius is the planar distance to the cursor. A cursor 100 units away
            // gives about 31416 square units, shown as 3.14 ha.
            _areaGraphic.Geometry = GeometryEngine.Buffer(center, Distance(center, position));
            SetLabel(_areaLabelGraphic, center, AreaText(GeometryEngine.Area(_areaGraphic.Geometry)));
        }

        public void UpdatePolygon()
        {
            UpdatePolygon(_measureModel.MapPointsToDraw.ToList());
        }

        /// <summary>
        /// The polygon of the clicked points closed through the cursor.
        /// </summary>
        public void UpdatePolygon(MapPoint position)
        {
            UpdatePolygon(_measureModel.MapPointsToDraw.Append(position).ToList());
        }

        private void UpdatePolygon(List<MapPoint> points)
        {
            var polygon = new Polygon(points);
            _areaGraphic.Geometry = polygon;
            // Math.Abs keeps the area positive whatever order the points were clicked in. The
            // perimeter is measured only from three points up; with fewer points the label shows 0
            // m.
            SetLabel(_areaLabelGraphic, points.Last(),
                $"{AreaText(Math.Abs(GeometryEngine.Area(polygon)))}\nObvod: {LengthText(points.Count > 2 ? GeometryEngine.Length(polygon) : 0)}");
        }

        public void ClearMeasures()
        {
            foreach (var graphic in new[] { _areaGraphic, _lineGraphic, _rubberLineGraphic, _lengthLabelGraphic, _areaLabelGraphic })
            {
                // Only geometry is cleared: the symbols stay, and the model, including
                // CompleteDistanceInMeters, is left as it is.
                graphic.Geometry = null;
            }
        }

        private static void SetLabel(Graphic label, MapPoint position, string text)
        {
            label.Geometry = position;
            label.Symbol = new TextSymbol(text, Color.Black, 12, HorizontalAlignment.Left, VerticalAlignment.Top) { BackgroundColor = Color.WhiteSmoke };
        }

        /// <summary>
        /// Plain Euclidean distance in coordinate units, not geodesic; (0,0) to (3,4) gives 5.
        /// </summary>
        private static double Distance(MapPoint a, MapPoint b) => Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2));

        /// <summary>
        /// Uses the current culture's decimal separator; 1500 gives 1.5 km and 999.456 gives 999.46
        /// m.
        /// </summary>
        private static string LengthText(double metres) => metres >= 1000 ? $"{metres / 1000:0.##} km" : $"{metres:0.##} m";

        /// <summary>
        /// For example, 2,500,000 gives 2.5 km², 25,000 gives 2.5 ha and 500 gives 500 m².
        /// </summary>
        private static string AreaText(double squareMetres) => squareMetres >= 1000000 ? $"{squareMetres / 1000000:0.##} km²"
            : squareMetres >= 10000 ? $"{squareMetres / 10000:0.##} ha" : $"{squareMetres:0.##} m²";
    }
}

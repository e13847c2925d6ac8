/*
 * Lets the user sketch one point or one polyline as input on the map with an ArcGIS Runtime
 * GeometryEditor, and keeps the finished sketch as CurrentGraphic, which MapVisualizer shows as a
 * temporary graphic. StartDrawing first ends any sketch in progress; BeginDrawing then registers
 * the editor with the map plugin, styles the vertex tool and starts the editor. EndDrawing,
 * reached through Save or a new StartDrawing, stops the editor and turns a non-empty geometry into
 * a Graphic in the stored style. Cancel and Clear throw the sketch away. IsDrawing and
 * CurrentGraphic raise PropertyChanged so that bindings and command states can follow them.
 */
using System.ComponentModel;
using System.Drawing;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Editing;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GPPlugin.Models;

namespace WELNEVEL.GPPlugin
{
    public class DrawingTool : INotifyPropertyChanged
    {
        private bool _isDrawing;
        private Graphic _currentGraphic;
        private GeometryEditor _geometryEditor;
        /// <summary>
        /// Symbol chosen by ConfigureTool; EndDrawing reuses it so the finished graphic looks like
        /// the sketch.
        /// </summary>
        private Symbol _currentStyle;
        /// <summary>
        /// One vertex tool instance is reused for both point and polyline sketches.
        /// </summary>
        private VertexTool _vertexTool;
        private IMapPlugin _mapPlugin;
        private MapVisualizer _mapVisualizer;
        public bool IsDrawing
        {
            get => _isDrawing;
            set
            {
                _isDrawing = value;
                PropertyChanged.Raise(() => IsDrawing);
            }
        }
        public Graphic CurrentGraphic
        {
            get => _currentGraphic;
            set
            {
                _currentGraphic = value;
                PropertyChanged.Raise(() => CurrentGraphic);
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        public DrawingTool(IMapPlugin mapPlugin, MapVisualizer mapVisualizer)
        {
            _mapPlugin = mapPlugin;
            _mapVisualizer = mapVisualizer;
            _geometryEditor = new GeometryEditor();
            _vertexTool = new VertexTool();
        }
        /// <summary>
        /// Only Point and Polyline start a new sketch; any other value just ends the current one.
        /// </summary>
        public void StartDrawing(InputGraphicType inputGraphicType)
        {
            // Ending first stores a sketch that is still in progress instead of losing it when a
            // new one starts.
            EndDrawing();

            if (inputGraphicType == InputGraphicType.Point || inputGraphicType == InputGraphicType.Polyline)
            {
                BeginDrawing(inputGraphicType);
            }
        }

        /// <summary>
        /// Cancel already sets CurrentGraphic to null, so after cancelling the null check returns
        /// early; otherwise the kept graphic and its temporary display are removed.
        /// </summary>
        public void Clear()
        {
            if (IsDrawing)
            {
                Cancel();
            }

            if (CurrentGraphic == null)
            {
                return;
            }
            _mapVisualizer?.ClearTemporaryGraphic();
            CurrentGraphic = null;
        }


        public void Cancel()
        {
            IsDrawing = false;

            if (_geometryEditor.IsStarted)
            {
                // The geometry returned by Stop is discarded here, unlike in EndDrawing.
                _geometryEditor.Stop();
            }
            _mapVisualizer?.ClearTemporaryGraphic();
            CurrentGraphic = null;
        }

        public void Save()
        {
            EndDrawing();
        }

        public bool HasGraphics()
        {
            return CurrentGraphic != null;
        }


        /// <summary>
        /// A line symbol styles the sketched line. A marker symbol is used for normal, selected and
        /// feedback vertices, so a point looks the same in each state. Any other symbol leaves the
        /// default editor style.
        /// </summary>
        private void ConfigureTool(GeometryEditorTool tool, Symbol? style)
        {
            tool.Style = new GeometryEditorStyle();
            if (style is LineSymbol simpleLineSymbol)
            {
                tool.Style.LineSymbol = simpleLineSymbol;
            }
            else if (style is MarkerSymbol simpleMarkerSymbol)
            {
                tool.Style.VertexSymbol = simpleMarkerSymbol;
                tool.Style.SelectedVertexSymbol = simpleMarkerSymbol;
                tool.Style.FeedbackVertexSymbol = simpleMarkerSymbol;
            }

            _geometryEditor.Tool = tool;
            _currentStyle = style;
        }
        private void BeginDrawing(InputGraphicType inputGraphicType)
        {
            _mapPlugin?.SetActiveGeometryEditor(_geometryEditor);
            IsDrawing = true;
            switch (inputGraphicType)
            {
                case InputGraphicType.Point:
                    // Red circle of size 5; the polyline case below uses a solid red line of width
                    // 5.
                    var markerStyle = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.Red, 5);

                    ConfigureTool(_vertexTool, markerStyle);
                    _geometryEditor.Start(GeometryType.Point);
                    break;
                case InputGraphicType.Polyline:
                    var lineStyle = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Red, 5);

                    ConfigureTool(_vertexTool, lineStyle);
                    _geometryEditor.Start(GeometryType.Polyline);
                    break;
            }
        }
        private void EndDrawing()
        {
            _mapPlugin?.SetActiveGeometryEditor(_geometryEditor);
            IsDrawing = false;
            _mapVisualizer?.ClearTemporaryGraphic();
            // When no sketch was started, CurrentGraphic is left as it was, so an earlier finished
            // graphic is kept even though its temporary display has just been cleared.
            if (!_geometryEditor.IsStarted)
            {
                return;
            }
            Geometry? geometry = _geometryEditor.Stop();
            // An empty geometry, such as a polyline stopped before any vertex was placed, leaves
            // no input graphic.
            if (geometry != null && !geometry.IsEmpty)
            {
                var graphic = new Graphic(geometry, _currentStyle);

                _mapVisualizer?.AddTemporaryGraphic(graphic);
                CurrentGraphic = graphic;
            }
            else
            {
                CurrentGraphic = null;
            }

        }
    }
}

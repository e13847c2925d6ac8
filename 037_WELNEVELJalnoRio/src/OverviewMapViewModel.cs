/*
 * Keeps an overview map in step with the main map. Each viewpoint change of the main view redraws
 * its visible extent as a red, two-pixel outline on the overview. Unless the overview is delayed
 * or static, it also zooms the overview to that extent, enlarged by ScaleFactor. Both views start
 * with an empty map in the same spatial reference, and the outline lives in the overlay with Id
 * ExtentGeometry.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using WELNEVEL.JalnoRio.Public;
using WELNEVEL.Commons.EsriUtils.Extensions;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Color = System.Drawing.Color;
using Map = Esri.ArcGISRuntime.Mapping.Map;

namespace WELNEVEL.JalnoRio
{
    public class OverviewMapViewModel : INotifyPropertyChanged, ISingletonService
    {
        private GraphicsOverlay _graphicsOverlay;
        public MapView OverviewMapView { get; set; }
        private readonly AgrMapCommonProperties _properties;
        /// <summary>
        /// Holds the main map's MapView, not a view model; the viewpoint handler reads the current
        /// extent from it.
        /// </summary>
        private readonly MapView _mapViewModel;

        public OverviewMapViewModel(MapControl mapControl, AgrMapCommonProperties properties, PublicOverviewMapViewModel publicOverviewMapViewModel)
        {
            _properties = properties;

            OverviewMapView = mapControl.AgrOverviewMap;

            var map = new Map(Esri.ArcGISRuntime.Geometry.SpatialReference.Create(5514));
            var basemap = map.Basemap;

            OverviewMapView.Map = map;
            OverviewMapView.Map.Basemap = basemap;
            OverviewMapView.GraphicsOverlays = new GraphicsOverlayCollection();

            publicOverviewMapViewModel.SetMapView(OverviewMapView);

            _graphicsOverlay = new GraphicsOverlay { Id = "ExtentGeometry" };
            OverviewMapView.GraphicsOverlays.Add(_graphicsOverlay);

            mapControl.MainMapView.ViewpointChanged += MainMapView_ViewpointChanged;

            _mapViewModel = mapControl.MainMapView;
        }
        public event PropertyChangedEventHandler? PropertyChanged;

        private void MainMapView_ViewpointChanged(object sender, System.EventArgs e)
        {
            var newViewPoint = _mapViewModel.GetCurrentViewpoint(ViewpointType.BoundingGeometry);

            var lines = newViewPoint?.TargetGeometry;

            if (lines == null)
            {
                return;
            }

            // The first change creates the outline graphic, and later changes only move its
            // geometry, so the private overlay holds exactly one graphic.
            if ((_graphicsOverlay.Graphics).Any())
            {
                _graphicsOverlay.Graphics[0].Geometry = lines;
            }
            else
            {
                var simpleLineSymbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Red, 2);
                var sketchGraphic = new Graphic(lines, simpleLineSymbol);
                _graphicsOverlay.Graphics.Clear();
                _graphicsOverlay.Graphics.Add(sketchGraphic);
            }

            // When IsDelayedOverviewMap is set, only the outline moves and the overview keeps its
            // own viewpoint.
            if (!_properties.IsDelayedOverviewMap)
            {
                SetExtent(lines.Extent);
            }
        }

        private void SetExtent(Envelope extent)
        {
            // A static overview never follows the main map; otherwise its viewpoint is set to the
            // extent expanded by ScaleFactor, and the call is not awaited.
            if (!_properties.IsStatic)
                OverviewMapView.SetViewpointGeometryAsync(extent.Expand(_properties.ScaleFactor));
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Drives the main map view: it builds an empty map in a fixed spatial reference and sets a
 * starting viewpoint. When Properties.SnapToScale is on, it replaces the built-in zoom with
 * stepping through a sorted list of predefined scales. The wheel, double-click and U/W key
 * handlers all go through DetermineTargetScale, which picks the neighbouring list entry. The two
 * PerformSnapZoom methods then move the center so the focus point stays at the same screen
 * position. ConfigureMapScales rebuilds that list whenever the shared properties or the map
 * configuration change, and finishes by switching the built-in zoom off or on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Esri.ArcGISRuntime.ArcGISServices;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.Logging;
using WELNEVEL.JalnoRio.Public;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Map = Esri.ArcGISRuntime.Mapping.Map;

namespace WELNEVEL.JalnoRio
{
    public class MapViewModel : INotifyPropertyChanged, ISingletonService, IMapViewModel
    {
        private readonly PublicMapViewModel _publicMapViewModel;
        private double _mapScale;
        private double _previousScale;
        /// <summary>
        /// Re-entrancy guard for the wheel handler: it is true while the zoom for one wheel event
        /// is running, so wheel events that arrive meanwhile are dropped instead of stacking
        /// further zooms.
        /// </summary>
        private bool _mouseWheel;

        private readonly Microsoft.Extensions.Logging.ILogger<MapViewModel> _logger;

        /// <summary>
        /// Written by MapView_ViewpointChanged as a rounded value and by the snap-zoom methods as
        /// the exact target; the setter raises PropertyChanged on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public double MapScale
        {
            get { return _mapScale; }
            set
            {
                _mapScale = value;
                PropertyChanged.Raise(() => MapScale);
            }
        }

        /// <summary>
        /// Must be in ascending order (closest zoom first), because DetermineTargetScale relies on
        /// that order; every list that ConfigureMapScales assigns is ascending, and the property is
        /// briefly null while the list is rebuilt.
        /// </summary>
        private List<double> _predefMapScales = new List<double>();
        public List<double> PredefMapScales
        {
            get { return _predefMapScales; }
            set
            {
                _predefMapScales = value;
                PropertyChanged.Raise(() => PredefMapScales);
                _logger.LogTrace("PredefMapScales updated. Count={Count}. Values={Values}", _predefMapScales?.Count,
                    _predefMapScales != null ? string.Join(",", _predefMapScales) : "<null>");
            }
        }
        public AgrMapCommonProperties Properties { get; }

        public MapViewModel(MapControl mapControl, AgrMapCommonProperties properties,
        PublicMapViewModel publicMapViewModel,
        IMapContainer mapContainer,
        Microsoft.Extensions.Logging.ILogger<MapViewModel> logger)
        {
            _logger = logger;
            _publicMapViewModel = publicMapViewModel;
            Properties = properties;
            // Any update of the shared properties reruns ConfigureMapScales, so the scale list,
            // the min/max scale and the zoom mode follow the settings.
            Properties.CommonPropertiesUpdated += Properties_CommonPropertiesUpdated;

            MapView = mapControl.MainMapView;

            // The map uses the same spatial reference as the default viewpoint below, so the
            // center point needs no reprojection.
            var map = new Map(Esri.ArcGISRuntime.Geometry.SpatialReference.Create(5514));
            var basemap = map.Basemap;
            MapView.Map = map;
            MapView.Map.Basemap = basemap;

            MapView.GraphicsOverlays = new Esri.ArcGISRuntime.UI.GraphicsOverlayCollection();

            MapView.InteractionOptions = new MapViewInteractionOptions();

            publicMapViewModel.Init(MapView, mapContainer, mapControl);


            // ConfigureMapScales is not called here, so PredefMapScales stays empty until this
            // event, a properties update or an outside call runs it.
            publicMapViewModel.MapConfigChanged += PublicMapViewModel_MapConfigChanged;

            // k výchozímu pohledu (pokud ho někde jinde nepřepisuješ)
            MapView.SetViewpoint(new Esri.ArcGISRuntime.Mapping.Viewpoint(
            new Esri.ArcGISRuntime.Geometry.MapPoint(-682470, -1089495, Esri.ArcGISRuntime.Geometry.SpatialReference.Create(5514)),
            2000000)); // kontrolní měřítko

            _logger.LogInformation("Map initialized with default viewpoint X={X}, Y={Y}, Scale={Scale}", -682470, -1089495, 2000000);


            // With SnapToScale off, the wheel, double-click and key handlers return at once and
            // the built-in navigation stays in charge.
            MapView.ViewpointChanged += MapView_ViewpointChanged;
            MapView.MouseWheel += MapView_MouseWheel;
            MapView.MouseDoubleClick += MapViewOnMouseDoubleClick;
            MapView.KeyDown += MapView_KeyDown;

            PropertyChanged += MapViewModel_PropertyChanged;
        }

        /// <summary>
        /// U steps one level in, W one level out, and any other key is ignored. The current center
        /// is the focus, so the view zooms in place. Handled is set only once a U or W press has
        /// found a center point, which stops the key from reaching later handlers.
        /// </summary>
        private async void MapView_KeyDown(object sender, KeyEventArgs e)
        {
            if (!Properties.SnapToScale) return;
            var zoomIn = e.Key switch { Key.U => true, Key.W => false, _ => (bool?)null };
            if (zoomIn is null) return;

            var current = MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
            if (current?.TargetGeometry is not MapPoint focus) return;

            PerformSnapZoomAsync(focus, zoomIn.Value, false);
            e.Handled = true;
        }

        /// <summary>
        /// Always zooms one level in at the clicked map point; it does nothing in
        /// ParallelProjection mode or when ScreenToLocation gives no map point for the click.
        /// </summary>
        private void MapViewOnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_publicMapViewModel.MapInteractionMode == MapInteractionMode.ParallelProjection)
            {
                return;
            }
            if (!Properties.SnapToScale) return;

            var screenPoint = e.GetPosition(MapView);
            var focusPoint = MapView.ScreenToLocation(screenPoint);
            if (focusPoint == null) return;

            PerformSnapZoomAsync(focusPoint, true, true); // zoom-in (bližší měřítko)
        }

        /// <summary>
        /// WPF reports a delta of 120 per wheel notch, so a delta of 240 gives two steps, and a
        /// smaller delta from a fine-grained wheel still gives one step; the sign of the delta
        /// picks the direction.
        /// </summary>
        private async void MapView_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!Properties.SnapToScale) return;
            if (_mouseWheel) return;
            // The flag is set before the first await, so a second wheel event raised while this
            // one awaits is turned away; the finally block clears it even on the early return
            // below.
            _mouseWheel = true;
            var zoomIn = e.Delta > 0;

            try
            {
                var screenPoint = e.GetPosition(MapView);
                var focusPoint = MapView.ScreenToLocation(screenPoint);
                if (focusPoint == null) return;

                var steps = Math.Max(1, Math.Abs(e.Delta) / 120);
                await PerformSnapZoomStepsAsync(focusPoint, zoomIn, steps);
                e.Handled = true;
            }
            finally
            {
                _mouseWheel = false;
            }
        }

        /// <summary>
        /// Applies several level steps as one viewpoint change. Example with the built-in list:
        /// from 5000, zooming in with three steps goes 5000 → 2000 → 1000. On the third step
        /// DetermineTargetScale returns 1000 again, so the loop stops and the view jumps once to
        /// 1000.
        /// </summary>
        private async Task PerformSnapZoomStepsAsync(MapPoint focusPoint, bool zoomIn, int steps)
        {
            if (steps <= 0) return;

            var currentScale = MapView.MapScale;
            var targetScale = currentScale;

            for (int i = 0; i < steps; i++)
            {
                var nextScale = DetermineTargetScale(targetScale, zoomIn);
                if (Math.Abs(nextScale - targetScale) < 0.1) break;
                targetScale = nextScale;
            }

            // Nothing happens when the steps end on the current scale, as at either end of the
            // list.
            if (Math.Abs(targetScale - currentScale) < 0.1) return;

            var viewpoint = MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
            // Without a center point, the view simply centers on the focus point.
            if (viewpoint?.TargetGeometry is not MapPoint center)
            {
                MapView.SetViewpoint(new Viewpoint(focusPoint, targetScale));
            }
            else
            {
                // The ratio r = target/current shrinks or grows the focus point's offset from the
                // center, which keeps the focus point at the same screen position. Example:
                // current 10000 and target 5000 give r = 0.5; with center (0,0) and focus (100,0),
                // the new center is (50,0). It is half as far from the focus in map units, at half
                // the map units per pixel.
                var scale = (double)targetScale / currentScale;
                var dx = focusPoint.X - center.X;
                var dy = focusPoint.Y - center.Y;
                var newCenterX = focusPoint.X - (scale * dx);
                var newCenterY = focusPoint.Y - (scale * dy);
                var adjustedCenter = new MapPoint(newCenterX, newCenterY, focusPoint.SpatialReference);

                MapView.SetViewpoint(new Viewpoint(adjustedCenter, targetScale));
            }

            _previousScale = targetScale;
            // MapScale gets the exact target at once; the ViewpointChanged handler also writes the
            // rounded view scale as the view moves.
            MapScale = targetScale;
        }

        /// <summary>
        /// Single-step counterpart of PerformSnapZoomStepsAsync, used by the double-click and key
        /// zoom, with the same center calculation that keeps the focus point in place.
        /// </summary>
        private void PerformSnapZoomAsync(MapPoint focusPoint, bool zoomIn, bool setHandled = true)
        {
            var currentScale = MapView.MapScale;
            var targetScale = DetermineTargetScale(currentScale, zoomIn);
            // A target within 0.1 of the current scale, as at either end of the list, leaves the
            // view untouched.
            if (Math.Abs(targetScale - currentScale) < 0.1) return;

            var viewpoint = MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
            if (viewpoint?.TargetGeometry is not MapPoint center)
            {
                MapView.SetViewpoint(new Viewpoint(focusPoint, targetScale));
            }
            else
            {
                var scale = (double)targetScale / currentScale;
                var dx = focusPoint.X - center.X;
                var dy = focusPoint.Y - center.Y;
                var newCenterX = focusPoint.X - (scale * dx);
                var newCenterY = focusPoint.Y - (scale * dy);
                var adjustedCenter = new MapPoint(newCenterX, newCenterY, focusPoint.SpatialReference);

                MapView.SetViewpoint(new Viewpoint(adjustedCenter, targetScale));
            }

            _previousScale = targetScale;
            MapScale = targetScale;
        }

        /// <summary>
        /// Returns the neighbouring entry of the ascending PredefMapScales; a null or empty list
        /// returns currentScale, which callers treat as no zoom. FindIndex finds the first entry
        /// that is not below the current scale, with a tolerance of 0.0001.
        /// </summary>
        private double DetermineTargetScale(double currentScale, bool zoomIn)
        {
            if (PredefMapScales == null || PredefMapScales.Count == 0)
                return currentScale;

            var scales = PredefMapScales;

            var nextIndex = scales.FindIndex(s => s >= currentScale - 0.0001);

            // The current scale is beyond the largest entry, and both directions return the
            // largest entry: zooming in from 3 000 000 with the built-in list lands on 2 000 000.
            if (nextIndex == -1)
            {
                return zoomIn ? scales.Last() : scales.Last();
            }

            // The current scale sits exactly on an entry, so the result is the neighbour, clamped
            // at the ends. Example: at 5000, zooming in gives 2000 and zooming out gives 10000; at
            // 1000, zooming in stays at 1000.
            if (Math.Abs(scales[nextIndex] - currentScale) < 0.0001)
            {
                if (zoomIn)
                {
                    return (nextIndex - 1 < 0) ? scales[0] : scales[nextIndex - 1];
                }
                else
                {
                    return (nextIndex + 1 >= scales.Count) ? scales[^1] : scales[nextIndex + 1];
                }
            }

            // The current scale lies between two entries: zooming in takes the lower one and
            // zooming out the one just above. Example: at 3000, zooming in gives 2000 and zooming
            // out gives 5000.
            if (zoomIn)
            {
                return (nextIndex - 1 < 0) ? scales[0] : scales[nextIndex - 1];
            }
            else
            {
                return scales[nextIndex];
            }
        }

        private void PublicMapViewModel_MapConfigChanged(object sender, System.EventArgs e)
        {
            _logger.LogInformation("MapConfigChanged received -> ConfigureMapScales()");
            ConfigureMapScales();
        }

        /// <summary>
        /// With a blank PredefMapScales setting, the scales come from the first ArcGISTiledLayer in
        /// the basemap; with a non-blank setting, the setting is parsed. An empty result in either
        /// case falls back to the built-in list. The method then applies the min/max scale and the
        /// zoom mode.
        /// </summary>
        public void ConfigureMapScales()
        {
            _logger.LogInformation("ConfigureMapScales started. Raw property='{Raw}'", Properties?.PredefMapScales);
            // Cleared first so each later check starts from empty; if parsing below throws, the
            // list stays null and step 3 supplies the built-in list.
            PredefMapScales = null;

            // 1) pokud uživatel nezadal, zkusíme načíst z aktivní dlaždicové vrstvy
            if (string.IsNullOrWhiteSpace(Properties.PredefMapScales))
            {
                try
                {
                    // Only the first tiled base layer counts. A null at any link (no map, basemap,
                    // tiled layer or levels of detail) ends in an empty list rather than an
                    // exception.
                    TileInfo tileInfo = MapView?.Map?.Basemap?.BaseLayers?.OfType<ArcGISTiledLayer>()?.FirstOrDefault()?.TileInfo;

                    PredefMapScales = tileInfo?.LevelsOfDetail?
                                        .Select(x => x.Scale)
                                        .OrderBy(x => x)
                                        .ToList() ?? new List<double>();

                    _logger.LogTrace("Loaded predefined scales from tiled layer. Count={Count}. Values={Values}",
                        PredefMapScales?.Count, PredefMapScales != null ? string.Join(",", PredefMapScales) : "<null>");
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Chyba při načítání předdefinovaných měřítek z dlaždicové vrstvy.");
                }
            }

            // 2) pokud stále nic nemáme, zkus vlastní definici z Properties.PredefMapScales
            if (PredefMapScales == null || PredefMapScales.Count == 0)
            {
                if (!string.IsNullOrWhiteSpace(Properties.PredefMapScales))
                {
                    try
                    {
                        PredefMapScales = Properties?.PredefMapScales?
                                            .Split(',')
                                            .Select(Convert.ToDouble)
                                            .OrderBy(x => x)
                                            .ToList() ?? new List<double>();
                        _logger.LogTrace("Parsed predefined scales from Properties.PredefMapScales. Count={Count}. Values={Values}",
                            PredefMapScales?.Count, PredefMapScales != null ? string.Join(",", PredefMapScales) : "<null>");
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Chyba při parsování předdefinovaných měřítek. '{Raw}'", Properties.PredefMapScales);
                    }
                }
            }

            // 3) pokud i po předchozích krocích je prázdno → nastav výchozí sadu
            if (PredefMapScales == null || PredefMapScales.Count == 0)
            {
                // Written in ascending order like the other sources, as DetermineTargetScale
                // requires.
                PredefMapScales = new List<double>
                {
                    1000,   // 1:1 000
                    2000,   // 1:2 000
                    5000,   // 1:5 000
                    10_000,  // 1:10 000
                    20_000,  // 1:20 000
                    50_000,  // 1:50 000
                    100_000, // 1:100 000
                    200_000, // 1:200 000
                    500_000, // 1:500 000
                    1_000_000, // 1:1 000 000
                    2_000_000  // 1:2 000 000
                };
                _logger.LogTrace("Using fallback predefined scales. Count={Count}. Values={Values}",
                    PredefMapScales.Count, string.Join(",", PredefMapScales));
            }

            // 4) min/max scale
            MapView.Map!.MinScale = Properties.MinScale ?? 0;
            // A missing MinScale or MaxScale becomes 0, which ArcGIS Runtime treats as no limit;
            // setting MaxExtent to null likewise removes any extent restriction.
            MapView.Map!.MaxScale = Properties.MaxScale ?? 0;
            MapView.Map.MaxExtent = null;

            _logger.LogInformation("Applied MinScale={Min}, MaxScale={Max}", Properties.MinScale, Properties.MaxScale);

            // Runs last, so each configuration change also refreshes whether the built-in zoom is
            // on.
            ConfigureZoomInteraction();
        }

        /// <summary>
        /// With SnapToScale on, the view's own zoom is switched off so that only the snap handlers
        /// change the scale; otherwise free zoom is restored. A null Properties counts as off.
        /// </summary>
        public void ConfigureZoomInteraction()
        {
            if (Properties?.SnapToScale == true)
            {
                MapView!.InteractionOptions.IsZoomEnabled = false;
            }
            else
            {
                MapView!.InteractionOptions.IsZoomEnabled = true;
            }
        }

        /// <summary>
        /// Fires on each viewpoint change, pans included, and rounds the view scale to a whole
        /// number: 4999.6 becomes 5000.
        /// </summary>
        private void MapView_ViewpointChanged(object sender, System.EventArgs e)
        {
            MapScale = (int)Math.Round(MapView.MapScale, 0);
        }

        public MapView MapView { get; set; }

        /// <summary>
        /// Reapplies the current visible extent as the viewpoint and waits for the view to take it.
        /// </summary>
        public async Task RefreshExtent()
        {
            Viewpoint viewpoint = MapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry);
            await MapView.SetViewpointAsync(viewpoint);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void MapViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        private void Properties_CommonPropertiesUpdated()
        {
            ConfigureMapScales();
        }

        /// <summary>
        /// Only swaps the reference that the methods here use; the handlers attached in the
        /// constructor stay on the original view.
        /// </summary>
        public void SetMapView(MapView mapView)
        {
            MapView = mapView;
        }
    }
}

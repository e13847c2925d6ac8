/*
 * Wraps an ArcGIS Runtime MapView as an overview-map plugin, turning its viewpoint changes into
 * the plugin's extent events and offering zoom, layer removal and refresh operations. SetMapView
 * must supply the view before OnImportsSatisfied or any method that dereferences MapView without a
 * null check. Each viewpoint change raises MapExtentChanging at once and also goes to a throttle
 * timer, whose callback later raises MapExtentChanged. Refreshing reapplies the current
 * center-and-scale viewpoint and retries loading the basemap and operational layers, descending
 * into group layers.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Threading.Tasks;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.JalnoRio.Public
{
    public class PublicOverviewMapViewModel : IOverviewMapPlugin, IPartImportsSatisfiedNotification
    {
        private readonly ThrottleTimer _viewpointChangedThrottleTimer;

        private readonly ILogger<PublicOverviewMapViewModel> _logger;

        public MapView MapView { get; private set; }

        public PublicOverviewMapViewModel(ILogger<PublicOverviewMapViewModel> logger)
        {
            _logger = logger;

            // The timer exists before any MapView is set; its callback only reads MapView when it
            // fires.
            _viewpointChangedThrottleTimer = new(500, MapView_ViewpointChanged_Trottled);
        }

        #region ArcGis控件事件，转换为自定义的接口事件
        public event MapExtentChangedHandler MapExtentChanged;
        public event MapExtentChangingHandler MapExtentChanging;
        public event System.EventHandler MapRefresh;
        #endregion

        #region ArcGis控件事件
        public string GetMapJson()
        {
            try
            {
                // A missing Map yields null, and a serialization exception is logged and also ends
                // in null.
                return MapView.Map?.ToJson();
            }
            catch (System.Exception e)
            {
                _logger.LogError(e, e.Message);
            }

            return null;
        }

        public void SetMap(Map map)
        {
            MapView.Map = map;
            // LoadAsync is not awaited, so this returns before the map has finished loading.
            MapView.Map.LoadAsync();
        }

        /// <summary>
        /// Recomputed from the current view on every read.
        /// </summary>
        public double MapResolution => MapViewUtils.GetMapResolution(MapView);

        /// <summary>
        /// 刷新缩放范围;
        /// </summary>
        public async Task RefreshExtent()
        {
            var vx = MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
            if (vx != null)
            {
                await MapView.SetViewpointAsync(vx);
            }
        }

        /// <summary>
        /// Layers are retried only after the viewpoint has been reapplied.
        /// </summary>
        public async Task RefreshExtent(bool isRefreshLayers = false)
        {
            var vx = MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
            if (vx != null)
            {
                await MapView.SetViewpointAsync(vx);
            }
            if (isRefreshLayers)
            {
                RefreshMapLayers();
            }
        }

        public async Task RefreshMap(object sender, System.EventArgs e = null)
        {
            // With no MapRefresh subscribers the whole refresh is skipped, including the extent
            // and layer reloads.
            if (MapRefresh != null)
            {
                // With no argument this binds to the parameterless overload, so layers are retried
                // once, by the next line.
                await RefreshExtent();
                RefreshMapLayers();
                MapRefresh.Invoke(sender, e ?? System.EventArgs.Empty);
            }
        }

        public void RegisterLayer(GraphicsOverlay layer)
        {
            MapView?.GraphicsOverlays?.Add(layer);
        }

        public void RemoveLayer(string id)
        {
            // A layer and a graphics overlay sharing the id are both removed, but only the first
            // match in each collection.
            var mapLayer = MapView?.Map?.OperationalLayers?.FirstOrDefault(x => x.Id == id);
            if (mapLayer != null)
            {
                MapView?.Map?.OperationalLayers?.Remove(mapLayer);
            }

            var graphicsOverlay = MapView?.GraphicsOverlays?.FirstOrDefault(x => x.Id == id);
            if (graphicsOverlay != null)
            {
                MapView?.GraphicsOverlays?.Remove(graphicsOverlay);
            }
        }

        public void SortMapLayers()
        {
        }

        public async Task ZoomTo(double x, double y, double scale)
        {
            await MapView.SetViewpointCenterAsync(new MapPoint(x, y), scale);
        }

        public async Task ZoomTo(Geometry geometry)
        {
            await MapView.SetViewpointGeometryAsync(geometry);
        }
        #endregion

        #region IPartImportsSatisfiedNotification
        public void OnImportsSatisfied()
        {
            // Requires SetMapView to have run first, or MapView is null here.
            MapView.ViewpointChanged += MapView_ViewpointChanged;
        }

        private void MapView_ViewpointChanged(object sender, System.EventArgs e)
        {
            // Hands the change to the throttle timer, whose callback is what raises
            // MapExtentChanged; MapExtentChanging below fires on every change.
            _viewpointChangedThrottleTimer?.Invoke();

            // Extent is null when the view has no current viewpoint, so handlers must accept null.
            var extent = MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale)?.TargetGeometry.Extent;
            var mapScale = MapView.MapScale;
            var mapResolution = MapResolution;
            MapExtentChanging?.Invoke(extent, mapScale, mapResolution);
        }

        private void MapView_ViewpointChanged_Trottled()
        {
            // Reads the view when the throttle fires, so handlers get the latest extent rather
            // than the one from the triggering change.
            var extent = MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale)?.TargetGeometry.Extent;
            var mapScale = MapView.MapScale;
            var mapResolution = MapResolution;
            MapExtentChanged?.Invoke(extent, mapScale, mapResolution);
        }
        #endregion

        private void RefreshMapLayers()
        {
            //刷新底图中的图层;
            MapView.Map?.Basemap?.BaseLayers?.ForEach(x => { x.RetryLoadAsync(); });

            //刷新操作图层中的图层;
            MapView.Map?.OperationalLayers?.ForEach(x =>
            {
                // Children of a group are retried before the group itself, recursing through
                // nested groups.
                if (x is GroupLayer group) { RefreshMapLayers(group.Layers); };
                // RetryLoadAsync is not awaited, so reloads proceed after this method returns.
                x.RetryLoadAsync();
            });
        }
        private void RefreshMapLayers(LayerCollection collection)
        {
            // A null collection is skipped.
            if (collection != null)
            {
                collection.ForEach(x =>
                {
                    if (x is GroupLayer group) { RefreshMapLayers(group.Layers); };
                    x.RetryLoadAsync();
                });
            }
        }

        public void SetMapView(MapView mapView)
        {
            // No event is attached here; OnImportsSatisfied subscribes to this view's
            // ViewpointChanged.
            MapView = mapView;
        }
    }
}

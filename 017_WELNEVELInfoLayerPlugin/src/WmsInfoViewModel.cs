/*
 * Sends WMS GetFeatureInfo requests for a clicked point and adds each HTML answer to
 * Model.InfoResults. OnImportsSatisfied must run before ExecuteAsync; it uses GetService, so any
 * resolved dependency may be null. ExecuteAsync walks the layers, looks up a missing WmsLayer on
 * the map by URL, optionally skips hidden layers, and awaits one request per selected sublayer in
 * turn. ExecuteForLayerAsync builds each request from the current extent and map view size and
 * keeps the response only if it looks like a non-empty HTML body.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.InfoLayerPlugin.Models;

namespace WELNEVEL.InfoLayerPlugin
{
    public class WmsInfoViewModel : IPartImportsSatisfiedNotification
    {
        private readonly ILogger<WmsInfoViewModel> _logger;
        private readonly IServiceProvider _serviceProvider;
        private IMapPlugin _mapPlugin;
        private INotificationManager _notificationManager;
        private InfoLayerViewModel _infoLayerViewModel;
        /// <summary>
        /// Captures the dispatcher of the thread that constructs the instance; all result additions
        /// are marshalled onto that thread.
        /// </summary>
        private Dispatcher _currentDispatcher = Dispatcher.CurrentDispatcher;

        public WmsInfoViewModel(ILogger<WmsInfoViewModel> logger, IServiceProvider serviceProvider)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        public void OnImportsSatisfied()
        {
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            Model = _serviceProvider.GetService<InfoLayerModel>();
            _infoLayerViewModel = _serviceProvider.GetService<InfoLayerViewModel>();
        }

        public InfoLayerModel Model { get; set; }

        public async Task ExecuteAsync(MapPoint mapPoint, Point screenPoint, List<WmsInfo> layers, bool visibleMode)
        {
            try
            {
                if (_mapPlugin?.MapView?.Map == null)
                    return;

                Esri.ArcGISRuntime.UI.Controls.MapView mapView = _mapPlugin.MapView;

                foreach (var wms in layers)
                {
                    if (wms.WmsLayer == null)
                        wms.WmsLayer = _mapPlugin.SearchLayer(wms.Url) as WmsLayer;

                    // In visible mode only a layer that was found and is hidden gets skipped; a
                    // layer not found on the map is still queried.
                    if (visibleMode && wms?.WmsLayer?.IsVisible == false)
                        continue;

                    var sublayers = wms.Sublayers
                        .Where(x => x.Selected)
                        .ToList();

                    // Requests run one after another, and a failure for one sublayer is logged
                    // inside ExecuteForLayerAsync without stopping the rest.
                    foreach (var subl in sublayers)
                    {
                        await ExecuteForLayerAsync(wms, mapView, screenPoint, subl.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Error during WMS GetFeatureInfo execution");
            }
        }

        private async Task ExecuteForLayerAsync(WmsInfo wms, MapView mapView, Point screenPoint, string layerName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(wms?.Url) || string.IsNullOrWhiteSpace(layerName))
                    return;

                // Extent ve viditelné oblasti mapy
                var extent = _mapPlugin?.GetExtent() ?? mapView.VisibleArea?.Extent;
                if (extent == null)
                    return;

                // Size and click position are rounded to whole pixels for the width, height, i and
                // j parameters, so a click at (120.6, 45.4) sends i=121 and j=45.
                int width = (int)Math.Round(mapView.ActualWidth);
                int height = (int)Math.Round(mapView.ActualHeight);
                int x = (int)Math.Round(screenPoint.X);
                int y = (int)Math.Round(screenPoint.Y);

                var infoFormat = "text/html";

                // The query is appended with '&' when the configured URL already has parameters,
                // and starts with '?' otherwise.
                var separator = wms.Url.Contains("?") ? "&" : "?";

                // Bounding box numbers use the current culture's ToString with commas replaced by
                // dots, so "1234,5" is sent as 1234.5. The version comes from the WmsInfo entry
                // and the crs value is fixed.
                string requestUrl = $"{wms.Url}{separator}request=GetFeatureInfo&service=WMS&version={wms.Version}&query_layers={layerName}&layers={layerName}&bbox={extent.XMin.ToString().Replace(',', '.')},{extent.YMin.ToString().Replace(',', '.')},{extent.XMax.ToString().Replace(',', '.')},{extent.YMax.ToString().Replace(',', '.')}&crs=EPSG:5514&width={width}&height={height}&i={x}&j={y}&info_format={infoFormat}";

                string responseHtml;
                using (var http = new HttpClient())
                {
                    responseHtml = await http.GetStringAsync(requestUrl);

                    // A blank response, one without a body tag, or one with exactly the empty
                    // white BODY markup counts as no hit and is discarded.
                    if (string.IsNullOrWhiteSpace(responseHtml) || responseHtml.IndexOf("<body", StringComparison.OrdinalIgnoreCase) < 0)
                        return;

                    if (responseHtml.Contains("<BODY bgcolor=\"#FFFFFF\"></BODY>"))
                        return;

                    var info = new InfoResult
                    {
                        LayerName = wms.DisplayName + " - " + layerName,
                        HtmlSource = responseHtml
                    };

                    // Invoke runs the add on the captured dispatcher and waits for it, since
                    // execution after the await may continue on another thread.
                    _currentDispatcher.Invoke(new Action(() => { Model.InfoResults.Add(info); }));
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "WMS GetFeatureInfo failed for layer " + wms.DisplayName);
            }
        }
    }
}

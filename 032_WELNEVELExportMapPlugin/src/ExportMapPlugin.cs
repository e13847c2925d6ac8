/*
 * Renders the current map at a chosen centre and scale into a print layout and returns it as a
 * frozen bitmap. ExportMapAsync first calls GetMapImage. That method copies the live map and the
 * requested visible graphics overlays into a new ExportMapWindow, waits for a completed draw and
 * captures the view as a BitmapImage. The image, title and scale are then placed in a
 * PrintComposition1 hosted in a hidden window and rendered at the requested dpi. The map view
 * comes from the IMapPlugin resolved in OnImportsSatisfied, so that call must happen before any
 * export.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.ExportMapPlugin
{
    public class ExportMapPlugin : SinglePlugin, INotifyPropertyChanged, IExportMap
    {
        private readonly IServiceProvider _serviceProvider;
        private IMapPlugin _mapPlugin;
        /// <summary>
        /// Created by GetMapImage and closed by ExportMapAsync once the composition has been
        /// rendered.
        /// </summary>
        private ExportMapWindow _exportMapWindow;
        public override string Title { get; }

        public ExportMapPlugin(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public async Task<BitmapSource> ExportMapAsync(int width, int height, int dpi, MapPoint center, double scale, string title, int compositionId,
            HashSet<string> overlays)
        {
            var mapBitmapImage = await GetMapImage(width, height, center, scale, overlays);
            var printWindow = new PrintComposition1();
            printWindow.MainBorder.Width = width;
            printWindow.MainBorder.Height = height;
            printWindow.MapTitle.Text = title;
            printWindow.MapImage.Source = mapBitmapImage;
            printWindow.ScaleLine.MapScale = scale;
            printWindow.MapScale.Text = $"1:{scale}";
            var window = new Window
            {
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                Content = printWindow,
                ShowInTaskbar = false,
                Visibility = Visibility.Hidden,
                WindowState = WindowState.Minimized
            };
            // Showing the window puts the composition into a live window so it is laid out before
            // Render runs.
            window.Show();

            //按设置大小渲染打印窗口
            var renderBitmap = new RenderTargetBitmap((int)Math.Ceiling((width + 26) * dpi / 96.0),
                (int)Math.Ceiling((height + 49) * dpi / 96.0), dpi, dpi, PixelFormats.Pbgra32);
            renderBitmap.Render(printWindow);
            // Freezing makes the returned bitmap read-only and usable from other threads.
            renderBitmap.Freeze();
            _exportMapWindow.Close();
            window.Close();
            return renderBitmap;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private async Task<BitmapImage> GetMapImage(int width, int height, MapPoint center, double scale, HashSet<string> overlays)
        {
            //按输出地图尺寸显示拷贝的map
            _exportMapWindow = new ExportMapWindow();
            _exportMapWindow.MainBorder.Width = width;
            _exportMapWindow.MainBorder.Height = height;
            var mapView = _mapPlugin.MapView;
            _exportMapWindow.MainMapView.Map = mapView.Map.Clone();
            // Only overlays whose Id is in the requested set and that are currently visible are
            // copied.
            var visibleOverlays = mapView.GraphicsOverlays.Where(x => overlays.Contains(x.Id) && x.IsVisible);
            foreach (var overlay in visibleOverlays)
            {
                var graphicsOverlay = new GraphicsOverlay();
                graphicsOverlay.Renderer = overlay.Renderer?.Clone();
                foreach (var graphic in overlay.Graphics)
                {
                    // A new Graphic is built from each original's geometry, attributes and symbol
                    // and added to the new overlay.
                    var copy = new Graphic(graphic.Geometry, graphic.Attributes, graphic.Symbol);
                    graphicsOverlay.Graphics.Add(copy);
                }

                _exportMapWindow.MainMapView.GraphicsOverlays.Add(graphicsOverlay);
            }

            // Stays null until the draw-completed handler assigns it; the loop below polls for
            // that.
            BitmapImage bitmapImage = null;
            _exportMapWindow.MainMapView.DrawStatusChanged += async (sender, args) =>
            {
                // Export waits for a completed draw so the captured image has all layers drawn.
                if (args.Status != DrawStatus.Completed) return;
                var exportImageResult = await _exportMapWindow.MainMapView.ExportImageAsync();
                await exportImageResult.LoadAsync();
                await using var stream = await exportImageResult.GetEncodedBufferAsync();
                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                // OnLoad reads the whole stream during EndInit, so the image stays valid after the
                // stream is disposed when the handler ends.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
            };
            // Set after the handler is attached so the draw this viewpoint starts is caught.
            _exportMapWindow.MainMapView.SetViewpoint(new Viewpoint(center, scale));
            _exportMapWindow.Show();
            // Checks every 100 ms and has no timeout, so it returns only once a completed draw has
            // produced an image.
            while (bitmapImage == null)
            {
                await Task.Delay(100);
            }

            return bitmapImage;
        }

        public override void ContentRendered()
        {
        }

        public override void Initialized()
        {
        }

        public override void OnImportsSatisfied()
        {
            // GetService returns null when no IMapPlugin is registered.
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}

/*
 * Shows geometries as temporary cyan graphics on a map overlay and removes them after a delay.
 * Once dependency injection finishes, OnImportsSatisfied gets the map plugin, hooks up a
 * dispatcher timer, and creates and registers the overlay. AddGraphics picks a symbol by geometry
 * type, adds the graphic and starts the timer; when it ticks, every graphic in the overlay is
 * cleared. OnImportsSatisfied must run first, because the timer and overlay are null until then.
 */
using System;
using System.Windows.Threading;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using System.Drawing;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;

namespace WELNEVEL.WSDPPlugin {
	public class WSDPMapVisualiser : IPartImportsSatisfiedNotification {
		private readonly ILogger<WSDPMapVisualiser> _logger;
        private readonly IServiceProvider _serviceProvider;
        private GraphicsOverlay _WSDPGraphicsOverlay;
        DispatcherTimer _timer;
        public GraphicsOverlay WSDPGraphicsOverlay => _WSDPGraphicsOverlay;

        private readonly string WSDPGraphicsLayerId = "WSDPGraphicsLayer";
        private IMapPlugin _mapPlugin;

        public WSDPMapVisualiser(IServiceProvider serviceProvider, ILogger<WSDPMapVisualiser> logger) {
			_logger = logger;
            _serviceProvider = serviceProvider;
        }

        public void OnImportsSatisfied() {

            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
			//Init Timer
			_timer = new DispatcherTimer();
			_timer.Tick += TimerOnTick;
			//Create Layers
			CreateWSDPGraphicsLayer();
		}

		private void CreateWSDPGraphicsLayer() {
            _WSDPGraphicsOverlay = new GraphicsOverlay() { Id = WSDPGraphicsLayerId };
            // If no IMapPlugin is registered, the overlay is still created and filled but is never
            // shown on a map.
            _mapPlugin?.RegisterLayer(WSDPGraphicsOverlay);
		}

		public void AddGraphics(Graphic graphic, double time) {
			WSDPGraphicsOverlay.Graphics.Add(graphic);
			// Each call sets a new interval and starts the timer, so one pending tick clears all
			// graphics added so far, not just this one.
			_timer.Interval = TimeSpan.FromSeconds(time);
			_timer.Start();
		}
		/// <summary>
		/// 添加图形
		/// </summary>
		public void AddGraphics(Geometry geometry, double time) {
			Graphic graphic = new Graphic(geometry);
			// A Multipoint gets the same 15-unit circle marker as a single MapPoint.
			if (geometry is MapPoint || geometry is Multipoint) {
				// 图形符号 - 点
				graphic.Symbol = new SimpleMarkerSymbol() {
					Style = SimpleMarkerSymbolStyle.Circle,
					Color = Color.Cyan,
					Size = 15
				};

			} else if (geometry is Polyline) {
				// 图形符号 - 线
				graphic.Symbol = new SimpleLineSymbol() {
					Style = SimpleLineSymbolStyle.Solid,
					Color = Color.Cyan,
					Width = 5
				};
			} else if (geometry is Polygon) {
				// 图形符号 - 线
				var sls = new SimpleLineSymbol() {
					Style = SimpleLineSymbolStyle.Solid,
					Color = Color.Cyan,
					Width = 5
				};
				// 图形符号 - 面
				graphic.Symbol = new SimpleFillSymbol() {
					Style = SimpleFillSymbolStyle.Null,
					Color = Color.Cyan,
					Outline = sls
				};
			}else {
                // Unsupported geometries are only logged; nothing is added and the timer is left
                // as it was.
                _logger.LogWarning("Unknown geometry {0}", geometry);
				return;
            }
			AddGraphics(graphic, time);
		}

		/// <summary>
		/// 清除绘制的图形
		/// </summary>
		public void ClearGraphics() {
			WSDPGraphicsOverlay.Graphics.Clear();
		}

		private void TimerOnTick(object sender, EventArgs eventArgs) {
			// Stopping first makes the clear happen once per start instead of repeating every
			// interval.
			_timer.Stop();
			ClearGraphics();
		}

        
    }
}

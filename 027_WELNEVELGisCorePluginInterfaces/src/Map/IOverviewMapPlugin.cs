/*
 * Describes an overview map around a MapView: callers register or remove graphics overlays by id,
 * sort, refresh and zoom it, swap or serialize its Map, and listen for extent and refresh events.
 */
using System.Threading.Tasks;

using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
	public interface IOverviewMapPlugin
	{
		#region Properties

		double MapResolution { get; }

		MapView MapView { get; }

		#endregion

		#region Methods

		/// <summary>
		/// A bare RefreshExtent() call binds to the parameterless overload, since C# prefers
		/// candidates with no omitted optional parameters; pass the flag to reach this one.
		/// </summary>
		Task RefreshExtent(bool isRefreshLayers = false);

		Task RefreshExtent();

		Task RefreshMap(object sender, System.EventArgs e = null);

		/// <summary>
		/// Register <see cref="GraphicsOverlay"/>
		/// </summary>
		/// <param name="layer"></param>
		void RegisterLayer(GraphicsOverlay layer);

		/// <summary>
		/// Remove <see cref="GraphicsOverlay"/> by Id
		/// </summary>
		/// <param name="id"></param>
		void RemoveLayer(string id);

		/// <summary>
		/// Sorting <see cref="Map.Layers"/>
		/// </summary>
		void SortMapLayers();

		Task ZoomTo(double x, double y, double scale);

		Task ZoomTo(Geometry geometry);

		#endregion

		#region Events

		event MapExtentChangingHandler MapExtentChanging;

		event MapExtentChangedHandler MapExtentChanged;

		event System.EventHandler MapRefresh;

		#endregion

		string GetMapJson();

		void SetMap(Esri.ArcGISRuntime.Mapping.Map map);
	}
}

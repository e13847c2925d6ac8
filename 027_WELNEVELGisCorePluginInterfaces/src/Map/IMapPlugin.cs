using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Esri.ArcGISRuntime.UI.Editing;
using WELNEVEL.GisCore.PluginInterfaces.Models;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
	#region delegates

	/// <summary>
	/// Delegate for mouse up event on map.
	/// </summary>
	/// <param name="position"></param>
	/// <param name="e"></param>
	public delegate void MapMouseUpHandler(MapPoint position, MouseButtonEventArgs e);

	/// <summary>
	/// Delegate for mouse move event on map.
	/// </summary>
	/// <param name="position"></param>
	/// <param name="e"></param>
	public delegate void MapMouseMoveHandler(MapPoint position, MouseEventArgs e);

	/// <summary>
	/// Delegate for mouse down event on map.
	/// </summary>
	/// <param name="mapPoint"></param>
	/// <param name="position"></param>
	/// <param name="e"></param>
	public delegate void MapMouseDownHandler(MapPoint mapPoint, Point position,
		MouseButtonEventArgs e);

	/// <summary>
	/// Delegate for mouse click event on map.
	/// </summary>
	/// <param name="mapPoint"></param>
	/// <param name="position"></param>
	/// <param name="e"></param>
	public delegate void MapMouseClickHandler(MapPoint mapPoint, Point position,
		MouseButtonEventArgs e);

	/// <summary>
	/// Delegate for extent changing event.
	/// </summary>
	/// <param name="extent"></param>
	/// <param name="scale"></param>
	/// <param name="resolution"></param>
	public delegate void MapExtentChangingHandler(Envelope extent, double scale, double resolution);

	/// <summary>
	/// Delegate for extent changed event.
	/// </summary>
	/// <param name="extent"></param>
	/// <param name="scale"></param>
	/// <param name="resolution"></param>
	public delegate void MapExtentChangedHandler(Envelope extent, double scale, double resolution);

	/// <summary>
	/// Delegate for activation Map Tool. Info, Drawing and Measure toolbars 
	/// </summary>
	/// <param name="sender"> Name of Toolbar</param>
	/// <param name="changeCursor"></param>
	public delegate void MapToolActivateHandler(string sender, bool changeCursor);

	/// <summary>
	/// Delegate for <see cref="MapView"/> identify <see cref="Graphic"/> in <see cref="GraphicsOverlay"/>
	/// Vtools.IdentityResult
	/// </summary>
	/// <param name="results"></param>
	public delegate void IdentifyGraphicsOverlayResultHandler(List<IdentityResult> results);

	/// <summary>
	/// Delegate for mouse double click event on map.
	/// </summary>
	/// <param name="mapPoint"></param>
	/// <param name="position"></param>
	/// <param name="e"></param>
	public delegate void MapMouseDoubleClickHandler(MapPoint mapPoint, Point position,
		MouseButtonEventArgs e);

	/// <summary>
	/// Delegate for mouse enter event on overlay graphic.
	/// </summary>
	/// <param name="id"></param>
	/// <param name="graphic"></param>
	public delegate void OverlayMouseEnterHandler(string id, Graphic graphic);

	/// <summary>
	/// Delegate for mouse leave event on overlay graphic.
	/// </summary>
	/// <param name="id"></param>
	public delegate void OverlayMouseLeaveHandler(string id);

#if NET8_0_OR_GREATER
	/// <summary>
	/// Interface managing the visibility (Clustered/Unclustered) of the map
	/// </summary>
	/// <param name="isClustering"></param>
	public delegate void SetClusteringHandler(bool isClustering);
#endif

	/// <summary>
	/// Interface managing the progress of processing layers in the map
	/// </summary>
	/// <param name="progress"></param>
	public delegate void MapProgressHandler(int progress);

	#endregion

	public interface IMapPlugin
	{
		bool IsReady { get; }

		double MapResolution { get; }

		MapView MapView { get; }

		List<int> PredefinedMapScales { get; }

		bool IsMinimalizeLeftExpander { get; set; }

		#region Properties

		Point LastMouseRightButtonDownPosition { get; }

		MapPoint LastMouseRightButtonDownMapPoint { get; }

		MapInteractionMode MapInteractionMode { get; }

		#endregion

		#region Methods

		Task<BitmapSource> ExportMapScreenshot(int width, int height, int dpi);

		Envelope GetExtent();

		double GetScale();

		SpatialReference GetSpatialReference();

		/// <summary>
		/// Hides <see cref="Callout"/> Maptip
		/// </summary>
		void HideCallout();

		Task RefreshExtent();

		Task RefreshMap(object? sender, EventArgs? e = null);

		/// <summary>
		/// Register <see cref="GraphicsOverlay"/> <see cref="Layer"/>
		/// </summary>
		/// <param name="graphicsOverlay"></param>
		void RegisterLayer(GraphicsOverlay graphicsOverlay);

		/// <summary>
		/// Register <see cref="Layer"/> 
		/// </summary>
		/// <param name="layer"></param>
		void RegisterLayer(Layer layer);

		void RegisterBasemapLayer(Layer layer);

		void RemoveMapLayer(string id);

		Task ApplyExtent(Envelope extent);

		/// <summary>
		/// Enables or disables panning of the map
		/// </summary>
		/// <param name="b"></param>
		void SetIsPanEnabled(bool b);

		/// <summary>
		/// Set <see cref="Cursor"/>
		/// </summary>
		/// <param name="cursor"></param>
		void SetMapCursor(Cursor cursor);

		/// <summary>
		/// Set tool active
		/// name <see cref="ToolTypes"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="changeCursor"></param>
		void SetToolActive(string name, bool changeCursor);

		/// <summary>
		/// Set the position of the <see cref="Callout"/> and open it
		/// </summary>
		/// <param name="location"></param>
		/// <param name="definition"></param>
		void ShowCalloutAt(MapPoint location, CalloutDefinition definition);

		/// <summary>
		/// Set the position of the <see cref="Callout"/> and open it
		/// </summary>
		/// <param name="position"></param>
		/// <param name="calloutContent"></param>
		void ShowCalloutAt(MapPoint position, UIElement calloutContent);

		/// <summary>
		/// Show the <see cref="Callout"/> for <see cref="GeoElement"/>
		/// Set callout point and open it
		/// </summary>
		/// <param name="graphic"></param>
		/// <param name="point"></param>
		/// <param name="definition"></param>
		void ShowCalloutForGeoElement(GeoElement graphic, Point point, CalloutDefinition definition);

		/// <summary>
		/// Sorting <see cref="Map.Layers"/>
		/// </summary>
		void SortMapLayers();

		/// <summary>
		/// Get <see cref="Canvas"/> from <see cref="Map"/>
		/// </summary>
		Canvas GetDrawingCanvas();

		Task ZoomToAsync(Geometry geometry);

		Task ZoomToAsync(double x, double y, double scale);

		/// <summary>
		/// Zoom to map point
		/// </summary>
		/// <param name="mapPoint"></param>
		void ZoomTo(MapPoint mapPoint);

		#endregion

		#region Events

		event MapMouseClickHandler MapMouseClick;

		event MapMouseDoubleClickHandler MapMouseDoubleClick;

		event MapMouseDownHandler MapMouseDown;

		event MapMouseDownHandler MapMouseLeftButtonDown;

		event MapMouseUpHandler MapMouseUp;

		event MapMouseMoveHandler MapMouseMove;

		event MapMouseMoveHandler MapMouseMoveThrottled;

		event MapMouseMoveHandler MapPreviewMouseMove;

		event EventHandler MapRendering;

		event EventHandler MapRendered;

		event MapToolActivateHandler MapToolActivate;

		event MapExtentChangingHandler MapExtentChanging;

		event MapExtentChangedHandler MapExtentChanged;

		event EventHandler MapRefresh;

		/// <summary>
		/// Identify <see cref="Graphic"/>
		/// Delegate for wrapper of identify <see cref="Graphic"/>
		/// </summary>
		event IdentifyGraphicsOverlayResultHandler EnterOrLeaveOnGraphic;

		/// <summary>
		/// Identify <see cref="Graphic"/>
		/// Delegate for wrapper of identify <see cref="Graphic"/>
		/// </summary>
		event IdentifyGraphicsOverlayResultHandler ClickedOnGraphic;

		event DroppedGraphicHandler DroppedGraphic;
		event DraggedGraphicHandler DraggedGraphic;

		/// <summary>
		/// Identify <see cref="Graphic"/> <see cref="WELNEVEL.GisCore.PluginInterfaces.Map.OverlayMouseEnterHandler"/>
		/// </summary>
		event OverlayMouseEnterHandler OverlayMouseEnter;

		/// <summary>
		/// Identify <see cref="Graphic"/> <see cref="WELNEVEL.GisCore.PluginInterfaces.Map.OverlayMouseLeaveHandler"/>
		/// </summary>
		event OverlayMouseLeaveHandler OverlayMouseLeave;

		event EventHandler MapConfigChanged;

		#endregion

		#region Methods

		/// <summary>
		/// <see cref="ContextMenu"/>
		/// </summary>
		/// <param name="lineOverlayId"></param>
		/// <param name="contextMenu"></param>
		void RegisterContextMenu(string lineOverlayId, ContextMenu contextMenu);

#if NET8_0_OR_GREATER
		void RegisterPopupContent(string id, Control control);

		#endif

		/// <summary>
		/// Identify <see cref="Graphic"/> in <see cref="GraphicsOverlay"/>
		/// </summary>
		Task<List<Graphic>> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay,
			MapPoint mapPoint,
			double tolerance = 0);

		void EnableDragDrop(string id, bool changeCoords = true, Cursor cursor = null);

		void DisableDragDrop(string id);

		/// <summary>
		/// To call <see cref="GisCore.PluginInterfaces.PluginEvents.MapConfigChanged"/>
		/// <see cref="MapConfigChanged"/>
		/// </summary>
		void InvokeMapConfigChanged();

		/// <summary>
		/// Find <see cref="GroupLayer"/> by <see cref="GroupLayer.Id"/> or <see cref="GroupLayer.Name"/>
		/// </summary>
		/// <param name="idOrName"></param>
		/// <returns></returns>
		GroupLayer GetGroupLayer(string idOrName);

		/// <summary>
		/// Find recursively <see cref="Layer"/> by <see cref="Layer.Name"/>
		/// </summary>
		/// <param name="layerName"></param>
		/// <returns></returns>
		Layer GetLayerByName(string layerName);

		/// <summary>
		///  Pan to mapPoint
		/// </summary>
		/// <param name="mapPoint"></param>
		void PanTo(MapPoint mapPoint);

		/// <summary>
		/// Show tooltip with text
		/// </summary>
		/// <param name="list"></param>
		void ShowMapTooltip(List<MaptipResult> list);

		/// <summary>
		/// Works with <see cref="GeometryEditor"/>
		/// https://community.esri.com/t5/net-maps-sdk-questions/cannot-start-edit-2-geometries-with-same-geometryeditor/td-p/1060781
		/// </summary>
		/// <param name="geometryEditor"></param>
		void SetActiveGeometryEditor(GeometryEditor geometryEditor);

		/// <summary>
		/// Start <see cref="GeometryEditorTool"/> for selected <see cref="Graphic"/>
		/// </summary>
		/// <param name="graphic"></param>
		void StartMoving(Graphic graphic);

		/// <summary>
		/// Register <see cref="Layer"/>
		/// </summary>
		/// <param name="layer"></param>
		void RegisterInternalLayer(Layer layer);

		/// <summary>
		/// Remove <see cref="Layer"/>
		/// </summary>
		/// <param name="layer"></param>
		void RemoveInternalLayer(Layer layer);

		/// <summary>
		/// Set new <see cref="Map"/>
		/// </summary>
		/// <param name="map"></param>
		void SetMap(Esri.ArcGISRuntime.Mapping.Map map);

		/// <summary>
		/// Get <see cref="Map"/> as JSON
		/// </summary>
		/// <returns>JSON</returns>
		string GetMapJson();

		/// <summary>
		/// After zoom or pan on map
		/// </summary>
		void RefreshGraphicsOverlays();

		/// <summary>
		/// Set <see cref="MapInteractionMode"/>
		/// </summary>
		/// <param name="measure"></param>
		void SetMapInteractionMode(MapInteractionMode measure);

		/// <summary>
		/// Gets screen point form map point
		/// </summary>
		/// <param name="mapPoint"></param>
		/// <returns></returns>
		Point? GetPointFromMapPoint(MapPoint? mapPoint);

		Layer SearchLayer(string url);

		#endregion
	}
}

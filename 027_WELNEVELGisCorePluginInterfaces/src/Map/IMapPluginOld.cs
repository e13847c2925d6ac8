using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

// ReSharper disable CheckNamespace

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
    /// <summary>
    /// Marked obsolete, so every use raises a compiler warning; IMapPlugin carries the current
    /// contract.
    /// </summary>
    [Obsolete]
    public interface IMapPluginOld
    {
        /// <summary>
        /// Unlike IMapPlugin, this contract lets callers set the busy state as well as read it.
        /// </summary>
        bool IsBusy { set; get; }
        bool IsReady { get; }

        /// <summary>
        /// The <see cref="Map"/> control.
        /// </summary>
        Esri.ArcGISRuntime.Mapping.Map EsriMap { get; }

        /// <summary>
        /// Zoom to level.
        /// </summary>
        /// <param name="value"></param>
        void Zoom(double value);
        
        /// <summary>
        /// Zoom to location x, y with given scale.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        bool ZoomTo(double x, double y, double scale);
        
        /// <summary>
        /// Zoom to extent.
        /// </summary>
        /// <param name="extent"></param>
        /// <param name="breakSnapping"></param>
        /// <returns></returns>
        bool ZoomTo(Envelope extent, bool breakSnapping = true);
        
        /// <summary>
        /// Zoom to map default extent.
        /// </summary>
        void ZoomToDefaultExtent();

        /// <summary>
        /// Center map to location (x,y).
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="screenPercentage"></param>
        /// <returns></returns>
        bool CenterTo(double x, double y, double screenPercentage = 0.5);
        
        /// <summary>
        /// Pan to point <paramref name="pnt"/>
        /// </summary>
        /// <param name="pnt"></param> 
        bool PanTo(MapPoint pnt);

        /// <summary>
        /// Get point on screen from point on map.
        /// </summary>
        /// <returns></returns>
        Point GetMouseScreenPoint();

        /// <summary>
        /// Get map extent.
        /// </summary>
        /// <returns></returns>
        Envelope GetExtent();

        /// <summary>
        /// Zjišťuje měřítko v mapě.
        /// </summary>
        double GetScale();

        /// <summary>
        /// Získává rozlišení. Hodnota je počítaná z aktuálního zoomu.
        /// </summary>
        double GetMapResolution { get; }

        /// <summary>
        /// Get width of <see cref="Map"/>
        /// </summary>
        /// <returns></returns>
        double GetActualWidth();
        
        /// <summary>
        /// Get height of <see cref="Map"/>
        /// </summary>
        /// <returns></returns>
        double GetActualHeight();

        /// <summary>
        /// Get SpatialReference projection of <see cref="Map"/>
        /// </summary>
        /// <returns></returns>
        SpatialReference GetSpatialReference();
        /// <summary>
        /// Set spatial reference of <see cref="Map"/>
        /// </summary>
        /// <param name="extent"></param>
        /// <param name="wkid"></param>
        void SetSpatialReference(Envelope extent, int wkid);

        /// <summary>
        /// Set extent of <see cref="Map"/>
        /// </summary>
        /// <param name="extent"></param>
        void SetExtent(Envelope extent);

        /// <summary>
        /// Nastavení rozlišení mapy.
        /// Metoda nastaví pro mapu maximální a minimální možný zoom a zajistí daný rozsah úrovní.
        /// </summary>
        /// <param name="max">maximální počet úrovní</param>
        /// <param name="min">minimální počet úrovní</param>
        void SetMapResolution(double max, double min);

        /// <summary>
        /// Set rotation of <see cref="Map"/>
        /// </summary>
        /// <param name="rotate"></param>
        void SetRotation(double rotate);

        /// <summary>
        /// Set time extent of <see cref="Map"/>
        /// </summary>
        /// <param name="timeExtent"></param>
        void SetTimeExtent(Esri.ArcGISRuntime.TimeExtent timeExtent);

        /// <summary>
        /// Add layer to map
        /// </summary>
        /// <param name="layer"></param>
        void RegisterLayer(Layer layer);

        /// <summary>
        /// Remove layer from map
        /// </summary>
        /// <param name="id"></param>
        void RemoveMapLayer(string id);

        /// <summary>
        /// Get layer ID list from Sublayers.
        /// </summary>
        /// <returns></returns>
        List<string> GetLayerIdList(LayerCollection layerCollection = null, List<string> list = null);

        /// <summary>
        /// Zjišťuje zda je daná vrstva v mapě zapnutá.
        /// </summary>
        /// <param name="layerId">název vrstvy</param>
        bool GetLayerVisibility(string layerId, LayerCollection layerCollection = null, bool b = false);

        /// <summary>
        /// Same lookup as GetLayerVisibility but matched by display name instead of layer id; the
        /// optional collection and flag let the search recurse into sublayers.
        /// </summary>
        bool GetLayerVisibilityDisplayName(string layerDisplayName, LayerCollection layerCollection = null,
            bool b = false);

        /// <summary>
        /// Matches the layer by id; when no collection is passed the search starts from the map's
        /// own layers.
        /// </summary>
        void SetLayerVisibility(string layerId, bool visibility, LayerCollection layerCollection = null);

        /// <summary>
        /// Display-name counterpart of SetLayerVisibility, with the same optional starting
        /// collection.
        /// </summary>
        void SetLayerVisibilityDisplayName(string layerDisplayName, bool visibility,
            LayerCollection layerCollection = null);

        /// <summary>
        /// Metoda získává v mapě vybranou vrstvu podle daného ID a vrací její průhlednost. 
        /// </summary>
        /// <param name="layerId">id vrstvy v mapě</param>
        /// <param name="opacity"></param>
        /// <param name="layerCollection"></param>
        /// <returns>Transparence vrstvy v mapě</returns>
        double GetLayerOpacity(string layerId, double opacity = 1, LayerCollection layerCollection = null);

        /// <summary>
        /// Metoda nastavuje v mapě vybranou vrstvu podle daného ID a mění její průhlednost. 
        /// </summary>
        /// <param name="layerId">id vrstvy v mapě</param>
        /// <param name="opacity">Transparence vrstvy v mapě</param>
        /// <param name="layerCollection"></param>
        void SetLayerOpacity(string layerId, double opacity, LayerCollection layerCollection = null);

        /// <summary>
        /// Set default layer list in Sorted order
        /// </summary>
        /// <param name="layerIdList"></param>
        void SetUserLayerIdToSort(List<string> layerIdList);

        /// <summary>
        /// Reorders map layers to follow the given id list; ids stand in the order their layers
        /// should take.
        /// </summary>
        void SortMapLayers(List<string> layerIds);

        /// <summary>
        /// Reorders using the list stored earlier through SetUserLayerIdToSort.
        /// </summary>
        void SortMapLayers();

        /// <summary>
        /// Nacítá sublayer vrstvy.
        /// </summary>
        /// <param name="layerId">id vrstvy</param>
        /// <param name="layerCollection"></param>
        /// <param name="layerList"></param>
        /// <returns>id single sublayery</returns>
        int[] GetSublayerIds(string layerId, LayerCollection layerCollection = null, int[] layerList = null);

        /// <summary>
        /// Obnoví zobrazení skupinových vrstev. Nastaví do jedné skupinové vrstvy vybrané jednotlivé vrstvy. 
        /// </summary>
        /// <param name="layerId">název skupinové vrstvy</param>
        /// <param name="sublayerIds">id vrstev, které se má dávat dohromady</param>
        /// <param name="layerCollection"></param>
        void SetSublayerIds(string layerId, int[] sublayerIds, LayerCollection layerCollection = null);

        /// <summary>
        /// Whether the panel expander on the left of the map is collapsed; the current contract
        /// keeps the same property.
        /// </summary>
        bool IsMinimalizeLeftExpander { set; get; }

        /// <summary>
        /// Adding new control to grid on left side of map.
        /// </summary>
        /// <param name="control">.</param>
        void RegisterControlToMainGrid(FrameworkElement control);
        
        /// <summary>
        /// Remove control from grid on left side of map.
        /// </summary>
        /// <param name="control">.</param>
        void RemoveControlFromMainGrid(FrameworkElement control);
        
        /// <summary>
        /// Change panel from <see cref="mapCoordinatePanel"/> to user defined instance of <see cref="Control"/>
        /// </summary>
        /// <param name="control"></param>
        void ChangeCoordinatePanel(Control control);

        /// <summary>
        /// Refresh map.
        /// </summary>
        void RefreshExtent();

        /// <summary>
        /// Change map background.
        /// </summary>
        /// <param name="brush"></param>
        void SetMapBackground(Brush brush);

        /// <summary>
        /// Get image from map.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="xdpi"></param>
        /// <param name="ydpi"></param>
        /// <returns></returns>
        Image GetImageFromMap(int width = 0, int height = 0, double xdpi = 96, double ydpi = 96);

        /// <summary>
        /// Save image.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="dpi"></param>
        /// <param name="fileName"></param>
        void SaveMapImage(int width, int height, int dpi, string fileName);

        /// <summary>
        /// Vrací <see cref="MapPoint">Bod</see> na mapě. Vstupem je právě <see cref="Control">ovládání</see> nad kterým se nachází myš.
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <returns> Vrací souřadnice.</returns>
        MapPoint GetMapPoint(System.EventArgs eventArgs);

        /// <summary>
        /// *
        /// </summary>
        /// <param name="keyBinding"></param>
        void RegisterKeyBinding(KeyBinding keyBinding);

        /// <summary>
        /// Get all graphic layers in map.
        /// </summary>
        /// <returns></returns>
        List<Layer> GetGraphicLayers();

        /// <summary>
        /// Set cursor for map.
        /// </summary>
        /// <param name="cursor"></param>
        void SetMapCursor(Cursor cursor);

        /// <summary>
        /// Is <see cref="Layer"/> register into map.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool IsRegisteredLayer(string id);

        /// <summary>
        /// Get screen point from point on map.
        /// </summary>
        /// <param name="mapPoint"></param>
        /// <returns></returns>
        Point GetScreenPoint(MapPoint mapPoint);

        /// <summary>
        /// Inverse of GetScreenPoint: converts a screen point to a map coordinate.
        /// </summary>
        MapPoint GetMapPoint(Point point);

        /// <summary>
        /// Get locked <see cref="Canvas"/> with Graphics objects.
        /// </summary>
        /// <returns></returns>
        Canvas GetDrawingCanvas();

        /// <summary>
        /// Get other <see cref="Canvas"/> with Graphics objects, e.g. used in DrawingSurfaceSimple
        /// </summary>
        /// <returns></returns>
        Canvas GetTopDrawingCanvas();

        /// <summary>
        /// Export map screenshot.
        /// </summary>
        /// <param name="dpi"></param>
        /// <returns></returns>
        BitmapSource ExportMapScreenshot(int? dpi = null);

        /// <summary>
        /// Export map screenshot.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="dpi"></param>
        /// <returns></returns>
        BitmapSource ExportMapScreenshot(int width, int height, int? dpi = null);

        /// <summary>
        /// Scales the map offers as fixed zoom steps, for example 1000 meaning 1:1000.
        /// </summary>
        List<int> PredefinedMapScales { get; }

        /// <summary>
        /// Get <see cref="Window"/> from you can access to map
        /// </summary>
        Window GetWindow { get; }

        #region OverviewMap

        /// <summary>
        /// Register <see cref="Layer"/> to overviewMap
        /// </summary>
        /// <param name="layer"></param>
        void RegisterOverviewLayer(Layer layer);

        /// <summary>
        /// Remove <see cref="Layer"/> from overviewMap
        /// </summary>
        /// <param name="idLayer"></param>
        void RemoveOverviewLayer(string idLayer);

        /// <summary>
        /// Sort <see cref="Layer"/> in overview map.
        /// </summary>
        void SortOverviewMapLayers();

        /// <summary>
        /// Refresh extent of OverviewMap.
        /// </summary>
        void RefreshExtentOverviewMap(bool isRefreshLayers = false);

        /// <summary>
        /// Overview map counterparts of the main map zoom, center, extent and scale members follow.
        /// </summary>
        void ZoomToOverviewMap(double x, double y, double scale);
        void ZoomToOverviewMap(Envelope extent);

        /// <summary>
        /// screenPercentage places the point within the view; 0.5 is the default used by CenterTo
        /// for the main map.
        /// </summary>
        bool CenterToOverviewMap(double x, double y, double screenPercentage);

        void SetExtentOverviewMap(Envelope extent);
        Envelope GetExtentOverviewMap();

        double GetScaleOverviewMap();
        double GetOverviewMapResolution { get; }

        /// <summary>
        /// Is <see cref="Layer"/> register into OverviewMap.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool IsRegisteredLayerOverviewMap(string id);

        #endregion OverviewMap

        /// <summary>
        /// name is a toolbar name, the same string passed to MapToolActivateHandler.
        /// </summary>
        void SetToolActive(string name, bool changeCursor);
        /// <summary>
        /// Refresh <see cref="Layer"/> in <see cref="Map"/>
        /// </summary>
        void RefreshMapLayers();

        /// <summary>
        /// Reports whether map tips are currently shown.
        /// </summary>
        bool IsShowMaptip();

        #region Events

        event MapMouseMoveHandler MapMouseMove;

        event MapMouseDownHandler MapMouseDown;

        event MapMouseUpHandler MapMouseUp;

        event MapMouseClickHandler MapMouseClick;

        event MapExtentChangingHandler MapExtentChanging;

        event MapExtentChangedHandler MapExtentChanged;

        /// <summary>
        /// Plain WPF mouse events, carrying no map coordinate unlike the map handlers above.
        /// </summary>
        event MouseEventHandler MapMouseLeave;

        event MouseEventHandler MapMouseEnter;

        /// <summary>
        /// Reports layer processing progress as an integer through MapProgressHandler.
        /// </summary>
        event MapProgressHandler MapProgress;

        event System.EventHandler MapRendering;

        event System.EventHandler MapRendered;

        event System.EventHandler MapRefresh;

        /// <summary>
        /// Raised for sublayer changes; carries no layer details in its arguments.
        /// </summary>
        event System.EventHandler LayerSublayer;

        event MapToolActivateHandler MapToolActivate;

        /// <summary>
        /// Interface managing the display (Clustered/Unclustered) with the map
        /// </summary>
        event SetClusteringHandler SetClustering;

        /// <summary>
        /// <see cref="ContextMenu"/> <see cref="WELNEVEL.GisCore.PluginInterfaces.PluginEvents.MapContextMenuOpened"/>
        /// </summary>
        event System.EventHandler MapContextMenuOpened;

        /// <summary>
        /// Map layers initialized <see cref="WELNEVEL.GisCore.PluginInterfaces.Plugin.PluginEvents.MapLayersInicialized"/>
        /// </summary>
        event System.EventHandler MapLayersInicialized;

        #region OverviewMap

        /// <summary>
        /// Overview map events mirror the main map ones so a plugin can keep both views in step.
        /// </summary>
        event MapExtentChangingHandler OverviewMapExtentChanging;
        event MapMouseClickHandler OverviewMapMouseClick;
        event MapMouseMoveHandler OverviewMapMouseMove;
        event MouseWheelEventHandler OverviewMapMouseWheel;
        event MapMouseDownHandler OverviewMapMouseDown;
        event MouseEventHandler OverviewMapMouseLeave;
        event System.EventHandler OverviewMapLayersInicialized;

        /// <summary>
        /// Key events come in normal and preview form; preview is raised first in the WPF
        /// tunnelling order.
        /// </summary>
        event KeyEventHandler OverviewMapKeyDown;
        event KeyEventHandler OverviewMapPreviewKeyDown;
        #endregion OverviewMap

        #endregion
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// Second map view that follows the main map. Property changes are announced, so views can bind
  /// to IsActive.
  /// </summary>
  public interface ISecondaryMap : System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// set opasicities for legend preview
    /// </summary>
    bool IsActive { get; set; }

    /// <summary>
    /// get layer list from main map
    /// </summary>
    LayerCollection Layers { get; }
    
    /// <summary>
    /// Gets mapview.
    /// </summary>
    MapView MapView { get; }
    
    /// <summary>
    /// Register dynamic layer
    /// </summary>
    /// <param name="layer">Graphic layer</param>
    /// <param name="displayName">displayed name</param>
    /// <param name="index">show index</param>
    void RegisterDynamicLayer(GraphicsOverlay layer, string displayName, int index);
    /// <summary>
    /// Remove dynamic layer from map
    /// </summary>
    /// <param name="layerID">Layer id</param>
    void RemoveDynamicLayer(string layerID);
    /// <summary>
    /// Synchrnize dynamic layers in both map views
    /// </summary>
    void UpdateLayers();
    
    /// <summary>
    /// register time slider layer
    /// </summary>
    /// <param name="timeSliderGroupLayer"></param>
    /// <param name="timeSliderControl"></param>
    void RegisterTimeSliderLayer(Layer timeSliderGroupLayer, FrameworkElement timeSliderControl);
    
    /// <summary>
    /// remove time slider layer
    /// </summary>
    /// <param name="id"></param>
    void RemoveTimeSliderLayer(string id);

    /// <summary>
    /// set time slider extent
    /// </summary>
    /// <param name="timeExtent"></param>
    void SetTimeExtent(TimeExtent timeExtent);


    /// <summary>
    /// Mousemove event from main map.
    /// </summary>
    event MapMouseMoveHandler MapMouseMove;
    /// <summary>
    /// Return controll to main map (if mouse gone out of main map).
    /// </summary>
    event MouseEventHandler MapMouseLeave;

    /// <summary>
    /// convert map point to screen point
    /// </summary>
    /// <param name="point">Position in map</param>
    /// <returns>Screen position</returns>
    Point GetScreenPoint(MapPoint point);

    /// <summary>
    /// Get DrawingCanvas for drawing purpose
    /// </summary>
    /// <returns></returns>
    Canvas GetTopDrawingCanvas();

    /// <summary>
    /// Whether maptips should show in this view now.
    /// </summary>
    bool IsShowMaptip();

    /// <summary>
    /// Used for calculate ExportMapAsync
    /// </summary>
    double GetActualWidth();

    /// <summary>
    /// Used for calculate ExportMapAsync
    /// </summary>
    /// <returns></returns>
    double GetActualHeight();
  }
}

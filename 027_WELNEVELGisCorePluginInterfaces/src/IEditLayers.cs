using Esri.ArcGISRuntime.Mapping;
using System.Collections.ObjectModel;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// Four separate collections; one layer may appear in several, and changes raise collection
  /// events for bound views.
  /// </summary>
  public interface IEditLayers
  {
    /// <summary>
    /// Collection of layers that will be displayed in legend (RightSheet)/>.
    /// </summary>
    ObservableCollection<Layer> LegendLayerCollection { get; }
    /// <summary>
    /// Collection of layers that can be edited/>.
    /// </summary>
    ObservableCollection<Layer> EditLayerCollection { get; }
    /// <summary>
    /// Collection of layers that can show attribt tables
    /// </summary>
    ObservableCollection<Layer> AttributesLayerCollection { get; }
    /// <summary>
    /// Collection of layers that can add attachment files
    /// </summary>
    ObservableCollection<Layer> AttachmentsLayerCollection { get; }
  }
}

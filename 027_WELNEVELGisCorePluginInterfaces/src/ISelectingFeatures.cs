/*
 * Exposes the selected graphics and their feature layer, with change notification for bindings.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface ISelectingFeatures : INotifyPropertyChanged
  {
    ObservableCollection<Graphic> SelectedFeatureCollection { get; }
    FeatureLayer SelectedFeatureLayer { get; }
  }
}

/*
 * Shows the current basemap's base layers in a Telerik tree view and offers a command that zooms
 * the map view to a layer's full extent. The control is its own DataContext. Its tree is rebound
 * each time the map plugin raises MapConfigChanged. The binding captures the basemap object
 * itself, so after a map change it would otherwise keep pointing at the old basemap.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.LayersManagerPlugin.Converters;

namespace WELNEVEL.LayersManagerPlugin.MapLayersControl.Graphic;

/// <summary>
/// Interaction logic for MapLayersControl.xaml
/// </summary>
public partial class MapLayersControl : UserControl
{
    public MapView MapView { get; set; }
    /// <summary>
    /// The command is created on first access and cached in _zoomToLayerCmd. It is enabled for any
    /// Layer with a non-null FullExtent. SetViewpointAsync is fired without awaiting, and a null
    /// MapView makes it a no-op.
    /// </summary>
    public ICommand ZoomToLayerCmd => _zoomToLayerCmd ?? (_zoomToLayerCmd = new RelayCommand(o =>
                                                                                              {
                                                                                                  if (o is Layer layer)
                                                                                                  {
                                                                                                      MapView?.SetViewpointAsync(new Viewpoint(layer.FullExtent));
                                                                                                  }
                                                                                              },
                                                                                              o => o is Layer l && l.FullExtent != null));

    public MapLayersControl(IMapPlugin mapPlugin)
    {
        // MapView is read once here, but RefreshLayerTreeView reads MapView.Map on every refresh,
        // so a new map placed in the same view is picked up.
        MapView = mapPlugin?.MapView;
        InitializeComponent();

        // Setting the DataContext to the control itself lets the XAML bind to ZoomToLayerCmd and
        // MapView directly.
        DataContext = this;
        mapPlugin.MapConfigChanged += MapPlugin_MapConfigChanged;
    }

    private void LayerTreeView_OnPreviewSelected(object sender, RadRoutedEventArgs e)
    {
        // Handling the preview event keeps tree items from being selected, so rows act only as a
        // layer list.
        e.Handled = true;
    }

    private void MapPlugin_MapConfigChanged(object sender, EventArgs e)
    {
        RefreshLayerTreeView();
    }

    private void RefreshLayerTreeView()
    {
        // Clearing first drops the binding to the previous map's basemap before the new one is
        // attached.
        LayerTreeView.ClearValue(ItemsControl.ItemsSourceProperty);
        // Items come from the BaseLayers of the basemap that is current right now, passed through
        // ReverseCollectionConverter. A later map swap needs another refresh to follow it.
        LayerTreeView.SetBinding(ItemsControl.ItemsSourceProperty, new Binding
                                                                   {
                                                                       Source = MapView.Map.Basemap,
                                                                       Path = new PropertyPath("BaseLayers"),
                                                                       Converter = new ReverseCollectionConverter(),
                                                                       Mode = BindingMode.OneWay,
                                                                       UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                                                   });
    }

    private ICommand _zoomToLayerCmd;
}

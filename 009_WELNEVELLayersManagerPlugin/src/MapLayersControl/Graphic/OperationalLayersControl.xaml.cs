/*
 * Lists the map's operational layers in a Telerik tree view and offers a command that zooms to a
 * chosen layer. It works like the basemap layer control, except for the zoom rule. Layers with an
 * empty extent are ignored. WMS layers from one particular host zoom to the fixed
 * EsriConstants.FullCrExtent envelope instead of their own extent. The control is its own
 * DataContext, and its tree is rebound to the current map on every MapConfigChanged from the map
 * plugin.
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
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.LayerUtils;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.LayersManagerPlugin.Converters;

namespace WELNEVEL.LayersManagerPlugin.MapLayersControl.Graphic;

/// <summary>
/// Interaction logic for OperationalLayersControl.xaml
/// </summary>
public partial class OperationalLayersControl : UserControl
{
    public MapView MapView { get; set; }
    /// <summary>
    /// The command is created lazily and cached. CanExecute checks only for a non-null FullExtent,
    /// while Execute also requires a non-empty one. A layer with an empty extent therefore leaves
    /// the command enabled but does nothing.
    /// </summary>
    public ICommand ZoomToLayerCmd => _zoomToLayerCmd ?? (_zoomToLayerCmd = new RelayCommand(o =>
                                                                                              {
                                                                                                  if (o is Layer layer && layer.FullExtent != null && !layer.FullExtent.IsEmpty)
                                                                                                  {
                                                                                                      // The host match is a plain substring test on the
                                                                                                      // layer URL. Only WmsLayer instances are checked;
                                                                                                      // any other layer type always uses its own
                                                                                                      // FullExtent.
                                                                                                      if (layer is WmsLayer && layer.GetUrl().Contains("wms.utility-maps.example"))
                                                                                                      {
                                                                                                          // The constant is cast to Envelope to build the
                                                                                                          // viewpoint. SetViewpointAsync is not awaited, and
                                                                                                          // it is skipped when MapView is null.
                                                                                                          MapView?.SetViewpointAsync(new Viewpoint((Envelope) EsriConstants.FullCrExtent));
                                                                                                      }
                                                                                                      else
                                                                                                      {
                                                                                                          MapView?.SetViewpointAsync(new Viewpoint(layer.FullExtent));
                                                                                                      }
                                                                                                  }
                                                                                              },
                                                                                              o => o is Layer l && l.FullExtent != null));

    public OperationalLayersControl(IMapPlugin mapPlugin)
    {
        // MapView is read once here. Each refresh reads MapView.Map again, so a new map set on the
        // same view is followed.
        MapView = mapPlugin?.MapView;
        InitializeComponent();

        DataContext = this;
        mapPlugin.MapConfigChanged += MapPlugin_MapConfigChanged;
    }

    private void LayerTreeView_OnPreviewSelected(object sender, RadRoutedEventArgs e)
    {
        // Handling the preview event keeps tree items from being selected.
        e.Handled = true;
    }

    private void MapPlugin_MapConfigChanged(object sender, EventArgs e)
    {
        RefreshLayerTreeView();
    }

    private void RefreshLayerTreeView()
    {
        // The old binding, tied to the previous Map object, is removed before rebinding.
        LayerTreeView.ClearValue(ItemsControl.ItemsSourceProperty);
        // Binds to OperationalLayers of the map that is current right now, through
        // ReverseCollectionConverter. The Source is fixed at this moment, so the next
        // MapConfigChanged must rebind again.
        LayerTreeView.SetBinding(ItemsControl.ItemsSourceProperty, new Binding
                                                                   {
                                                                       Source = MapView.Map,
                                                                       Path = new PropertyPath("OperationalLayers"),
                                                                       Converter = new ReverseCollectionConverter(),
                                                                       Mode = BindingMode.OneWay,
                                                                       UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                                                   });
    }

    private ICommand _zoomToLayerCmd;
}

/*
 * A WPF dialog that edits a map layer through a copy of its properties. On construction,
 * AutoMapper maps the layer into a LayerProp subclass chosen by the layer's runtime type, and the
 * window becomes its own binding source. OK and Use map the edited copy back onto the same layer
 * and tell the map plugin the configuration changed; OK then closes, and Cancel closes without
 * writing anything. Refresh and Test act only on layers that DbPointLayer.Find recognizes, and
 * they show the busy indicator while their awaited call runs.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using AutoMapper;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Security;
using Esri.ArcGISRuntime.Symbology;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.LayersManagerPlugin.DBLayers;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model.Base;

namespace WELNEVEL.LayersManagerPlugin.LayerProperties
{
    /// <summary>
    /// Interaction logic for LayerPropertiesWindow.xaml
    /// </summary>
    public partial class LayerPropertiesWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Used in both directions: layer to LayerProp when the window opens, and LayerProp back to
        /// layer on save.
        /// </summary>
        private readonly IMapper _mapper;

        private Layer _layer;
        private LayerProp _layerProp;

        public Layer Layer
        {
            get => _layer;
            set
            {
                _layer = value;
                PropertyChanged.Raise(() => Layer);
            }
        }

        public LayerProp LayerProp
        {
            get => _layerProp;
            set
            {
                _layerProp = value;
                PropertyChanged.Raise(() => LayerProp);
            }
        }

        private string _layerType;

        public string LayerType
        {
            get => _layerType;
            set
            {
                _layerType = value;
                PropertyChanged.Raise(() => LayerType);
            }
        }

        /// <summary>
        /// Supplies the current map extent for Refresh and receives the change notification after a
        /// save.
        /// </summary>
        private IMapPlugin _mapPlugin;

        public LayerPropertiesWindow(Layer layer, IMapper mapper, IMapPlugin mapPlugin)
        {
            _mapper = mapper;
            _mapPlugin = mapPlugin;
            Layer = layer;
            LayerProp = LayerToProp(layer);
            LayerType = layer.GetType().Name;
            // The bound properties are filled before InitializeComponent, so the bindings already
            // see their values when DataContext is set on the next line.
            InitializeComponent();
            DataContext = this;
            // Refresh is for the point layers of the catalog, Test for those read from a database.
            RefreshButton.Visibility = DbPointLayer.Find(layer) == null ? Visibility.Collapsed : Visibility.Visible;
            TestButton.Visibility = DbPointLayer.Find(layer)?.SqlLayer == null ? Visibility.Collapsed : Visibility.Visible;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private LayerProp LayerToProp(Layer layer)
        {
            LayerProp result;
            // The first matching case wins. Any layer type not listed falls to the default and is
            // edited only through the base LayerProp, so only the common properties are shown. For
            // example, a FeatureLayer becomes a FeatureLayerProp.
            switch (layer)
            {
                case GroupLayer groupLayer:
                    result = _mapper.Map<GroupLayerProp>(layer);
                    break;
                case WmsLayer wmsLayer:
                    result = _mapper.Map<WmsLayerProp>(layer);
                    break;
                case WmtsLayer wmtsLayer:
                    result = _mapper.Map<WmtsLayerProp>(layer);
                    break;
                case ArcGISVectorTiledLayer vectorTiledLayer:
                    result = _mapper.Map<ArcGisVectorTiledLayerProp>(layer);
                    break;
                case FeatureLayer featureLayer:
                    result = _mapper.Map<FeatureLayerProp>(layer);
                    break;
                case ArcGISMapImageLayer mapImageLayer:
                    result = _mapper.Map<ArcGisMapImageLayerProp>(layer);
                    break;
                case ArcGISTiledLayer arcGisTiledLayer:
                    result = _mapper.Map<ArcGisTiledLayerProp>(layer);
                    break;
                case RasterLayer rasterLayer:
                    result = _mapper.Map<RasterLayerProp>(layer);
                    break;
                default:
                    result = _mapper.Map<LayerProp>(layer);
                    break;
            }

            // Set after mapping, so the runtime type name, such as "FeatureLayer", replaces any
            // LayerType value the mapping produced.
            result.LayerType = layer.GetType().Name;
            return result;
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            SaveProperties();
            Close();
        }

        private void PropToLayer()
        {
            try
            {
                // Maps onto the existing Layer instance instead of creating a new one, so the map
                // keeps the same object. If mapping throws, the change notification is skipped,
                // the error is shown, and OK still closes the window.
                _mapper.Map(LayerProp, Layer);
                _mapPlugin.InvokeMapConfigChanged();
            }
            catch (Exception exception)
            {
                RadWindowHelper.ShowErrorMB(exception.Message, "Chyba při ukládání vlastností vrstvy");
            }
        }

        /// <summary>
        /// Reloads the points of a DB point layer in the current map extent.
        /// </summary>
        private async void RefreshButton_OnClick(object sender, RoutedEventArgs e)
        {
            BusyIndicator.IsBusy = true;
            // Find is not null-checked here, because the button is visible only when Find returned
            // a layer for this Layer.
            await DbPointLayer.Find(Layer).LoadAsync(_mapPlugin.GetExtent());
            BusyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Shared by OK and Use, so both buttons save in exactly the same way.
        /// </summary>
        private void SaveProperties()
        {
            PropToLayer();
        }

        /// <summary>
        /// Runs the test select of a DB point layer; a database error is shown by the loader itself, success here.
        /// </summary>
        private async void TestButton_OnClick(object sender, RoutedEventArgs e)
        {
            BusyIndicator.IsBusy = true;
            // Maps the SqlLayer into a new SqlLayerProp, so the test runs on a copy rather than on
            // the layer's own definition.
            var result = await DBLayerLoader.TestSQLAsync(_mapper.Map<SqlLayerProp>(DbPointLayer.Find(Layer).SqlLayer));
            BusyIndicator.IsBusy = false;
            if (result)
            {
                RadWindowHelper.ShowInfoMB("Test vrstvy proběhl úspěšně.", "Test SQL vrstvy");
            }
        }

        /// <summary>
        /// Saves without closing, so further edits can be applied to the same layer.
        /// </summary>
        private void UseButton_OnClick(object sender, RoutedEventArgs e)
        {
            SaveProperties();
        }
    }
}

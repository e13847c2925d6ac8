/*
 * Opens a modal properties dialog for one map layer, owned by the application's main window. The
 * mapper and the map plugin that the dialog needs are resolved from the service provider only in
 * OnImportsSatisfied, so OpenWindow needs that callback to have run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Mapping;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.LayersManagerPlugin.LayerProperties
{
    [ScrutorRegisterAsSingleton<LayerPropertiesViewModel>]
    public class LayerPropertiesViewModel : IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        private LayerPropMapper _layerPropMapper;
        private IMapPlugin _mapPlugin;

        public LayerPropertiesViewModel(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public void OnImportsSatisfied()
        {
            _layerPropMapper = _serviceProvider.GetService<LayerPropMapper>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        }
        public void OpenWindow(Layer layer)
        {
            // The dialog receives the layer together with the mapper's Mapper and the map plugin
            // resolved earlier.
            var layerPropertiesWindow = new LayerPropertiesWindow(layer, _layerPropMapper.Mapper, _mapPlugin)
            {
                Owner = (ContentControl) Application.Current.MainWindow,
            };
            // ShowDialog blocks until the user closes the dialog.
            layerPropertiesWindow.ShowDialog();
        }
    }
}

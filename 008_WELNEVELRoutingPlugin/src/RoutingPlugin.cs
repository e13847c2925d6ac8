/*
 * Registers the routing tool as a single plugin titled "Routing" and, once imports are satisfied,
 * resolves its properties, view model and map plugin from the service provider into fields. Its
 * ContentRendered, Initialized and Dispose hooks do nothing.
 */
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using System;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.RoutingPlugin
{
    public class RoutingPlugin(IServiceProvider serviceProvider) : SinglePlugin()
    {
        private readonly IServiceProvider _serviceProvider = serviceProvider;
        private RoutingPluginProperties? _properties;
        private RoutingViewModel? _viewModel;
        private IMapPlugin? _mapPlugin;

        public override string Title => "Routing";

        public override void ContentRendered()
        {
        }

        public override void Initialized()
        {
        }

        /// <summary>
        /// GetService returns null for unregistered services, so each of these fields may stay
        /// null.
        /// </summary>
        public override void OnImportsSatisfied()
        {
            _properties = _serviceProvider.GetService<RoutingPluginProperties>();
            _viewModel = _serviceProvider.GetService<RoutingViewModel>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}

/*
 * Plugs the geoprocessing tool, titled "Geoprocesy", into the host. When imports are satisfied it
 * resolves GPPluginViewModel from the service provider, and it later forwards Initialized to that
 * view model.
 */
using System;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.GPPlugin
{
    public class GPPlugin : SinglePlugin
    {
        private readonly IServiceProvider _serviceProvider;
        private GPPluginViewModel _viewModel;
        public override string Title => "Geoprocesy";

        public GPPlugin(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public override void OnImportsSatisfied()
        {
            // GetService returns null when the type is not registered; Initialized then does
            // nothing.
            _viewModel = _serviceProvider.GetService<GPPluginViewModel>();
        }

        public override void Initialized()
        {
            _viewModel?.Initialized();
        }

        public override void ContentRendered()
        {

        }

        protected override void Dispose(bool disposing)
        {

        }
    }
}

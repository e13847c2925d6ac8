/*
 * Gets the view model only in OnImportsSatisfied, so Initialized reaches it only when that lookup
 * ran first and found a registration. Dispose and ContentRendered do nothing.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.MeasureToolsPlugin
{
    /// <summary>
    /// Plugin entry that resolves the measure view model and passes initialisation on to it.
    /// </summary>
    public class MeasureToolsPlugin : SinglePlugin
    {
        private readonly IServiceProvider _serviceProvider;

        private MeasureToolsViewModel _viewModel;

        public override string Title => "Měření";

        public MeasureToolsPlugin(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        protected override void Dispose(bool disposing)
        {
        }

        public override void OnImportsSatisfied()
        {
            _viewModel = _serviceProvider.GetService<MeasureToolsViewModel>();
        }

        public override void Initialized()
        {
            // The null check skips the call in both cases: when Initialized comes before
            // OnImportsSatisfied, and when the container has no view model registered.
            _viewModel?.Initialized();
        }

        public override void ContentRendered()
        {
        }
    }
}

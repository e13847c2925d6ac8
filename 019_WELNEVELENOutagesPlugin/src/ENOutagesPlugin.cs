/*
 * Resolves its view model from the injected service provider once imports are satisfied, then
 * forwards the host's initialization to it; rendering and disposal do nothing.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.ENOutagesPlugin
{
    public class ENOutagesPlugin : SinglePlugin
    {
        private readonly IServiceProvider _serviceProvider;
        private ENOutagesViewModel _viewModel = null;

        public ENOutagesPlugin(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public override string Title { get { return "Výpadky EN"; } }

        public override void OnImportsSatisfied()
        {
            _viewModel = _serviceProvider.GetService<ENOutagesViewModel>();
        }

        public override void Initialized()
        {
            // The null-conditional makes this a no-op if OnImportsSatisfied has not run yet or no
            // view model was registered.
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

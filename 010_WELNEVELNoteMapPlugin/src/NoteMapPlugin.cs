/*
 * Plugin entry point shown under the title "Kreslení". When imports are satisfied it resolves
 * NoteMapViewModel from the service container and later forwards Initialized to it. If no view
 * model is registered, Initialized does nothing. Dispose and ContentRendered are left empty.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.NoteMapPlugin.Graphics;

namespace WELNEVEL.NoteMapPlugin
{
    public class NoteMapPlugin : SinglePlugin
    {
        public override string Title => "Kreslení";

        private readonly IServiceProvider _serviceProvider;

        private NoteMapViewModel? _viewModel;

        public NoteMapPlugin(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        protected override void Dispose(bool disposing)
        {

        }

        public override void OnImportsSatisfied()
        {
            _viewModel = _serviceProvider.GetService<NoteMapViewModel>();
        }

        public override void Initialized()
        {
            _viewModel?.Initialized();
        }

        public override void ContentRendered()
        {

        }
    }
}

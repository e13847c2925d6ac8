/*
 * Plugin entry point: once imports are satisfied it pulls the view model from the service
 * provider, and when the host reports initialization it forwards that call to the view model. Its
 * remaining lifecycle hooks do nothing.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace JsdiPlugin;

public class JsdiPlugin : SinglePlugin
{
    private readonly IServiceProvider _serviceProvider;
    private JsdiViewModel _viewModel;

    public JsdiPlugin(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public override string Title => "Jsdi";

    public override void ContentRendered()
    {
    }

    public override void Initialized()
    {
        // The null-conditional covers a view model that GetService did not supply, or
        // OnImportsSatisfied not having run yet.
        _viewModel?.Initialized();
    } //Initialized

    public override void OnImportsSatisfied()
    {
        _viewModel = _serviceProvider.GetService<JsdiViewModel>();
    } //OnImportsSatisfied

    protected override void Dispose(bool disposing)
    {
    } //Dispose
}

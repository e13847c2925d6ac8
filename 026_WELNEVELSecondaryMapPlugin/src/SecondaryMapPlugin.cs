/*
 * Entry point of the secondary map plugin. OnImportsSatisfied resolves its services, and
 * Initialized then passes the call on to the view model, so that order of calls is required.
 */
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.SecondaryMapPlugin;

public class SecondaryMapPlugin : SinglePlugin
{
    private readonly IServiceProvider _serviceProvider;

    public SecondaryMapPlugin(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    private SecondaryMapViewModel _viewModel;
    private SecondaryMapModel _model;

    public static string SecondaryDymamicLayersId = "SecondaryDymamicLayersId";

    public static string SecondaryUserMapLayersId = "SecondaryUserMapLayersId";

    protected override void Dispose(bool disposing)
    {
    }

    public override void OnImportsSatisfied()
    {
        // GetService returns null for an unregistered type, and the null-conditional call in
        // Initialized then does nothing.
        _viewModel = _serviceProvider.GetService<SecondaryMapViewModel>();
        _model = _serviceProvider.GetService<SecondaryMapModel>();
    }

    public override void Initialized()
    {
        _viewModel?.Initialized();
    }

    public override void ContentRendered()
    {
    }

    public override string Title => "Sekundární mapa";
}

/*
 * Plugin entry point that, once its imports are satisfied, resolves its properties, the map plugin
 * and the view model from the service provider, then forwards initialization to the view model.
 */
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.InfoLayerPlugin.Models;

namespace WELNEVEL.InfoLayerPlugin;

public class InfoLayerPlugin : SinglePlugin
{
    public static InfoLayerPlugin? Proxy;
    
    private readonly IServiceProvider _serviceProvider;
    private InfoLayerPluginProperties? _properties;
    private IMapPlugin? _mapPlugin;
    private InfoLayerViewModel _viewModel;

    public InfoLayerPluginProperties Properties => _properties;

    public InfoLayerPlugin(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        // Proxy holds the most recently constructed instance for static access.
        Proxy = this;
    }

    protected override void Dispose(bool disposing)
    {
    }

    public override void OnImportsSatisfied()
    {
        _properties = _serviceProvider.GetService<InfoLayerPluginProperties>()!;
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _viewModel = _serviceProvider.GetService<InfoLayerViewModel>()!;
    }
    
    public override void Initialized()
    {
        // Depends on OnImportsSatisfied having run first; before that, _viewModel is still null.
        _viewModel.Initialized();
    }   

    public override void ContentRendered()
    {
    }

    public override string Title => "Identifikace";
}

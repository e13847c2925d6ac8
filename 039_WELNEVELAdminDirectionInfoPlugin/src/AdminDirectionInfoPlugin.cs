/*
 * Plugin entry point for the admin directions view. After the host satisfies imports, it pulls its
 * properties, the map plugin and the shared view model from the service provider. On Initialized
 * it hands control to the view model, which wires up the configuration window.
 */
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using UserControl = System.Windows.Controls.UserControl;
#pragma warning disable CS0067

namespace WELNEVEL.AdminDirectionInfoPlugin;

public class AdminDirectionInfoPlugin : SinglePlugin
{
    private AdminDirectionInfoPluginProperties _properties = null!;
    private readonly IServiceProvider _serviceProvider;
    private IMapPlugin _mapPlugin = null!;
    private AdminDirectionInfoViewModel _viewModel = null!;

    public override string Title => "Směry";

    public AdminDirectionInfoPlugin(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Must run before Initialized, because Initialized calls into the view model resolved here.
    /// </summary>
    public override void OnImportsSatisfied()
    {
        _properties = _serviceProvider.GetService<AdminDirectionInfoPluginProperties>()!;
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>()!;
        _viewModel = _serviceProvider.GetService<AdminDirectionInfoViewModel>()!;
    }

    public override void Initialized()
    {
        _viewModel.Initialized();
    }

    public override void ContentRendered()
    {

    }

    protected override void Dispose(bool disposing)
    {
        
    }
}

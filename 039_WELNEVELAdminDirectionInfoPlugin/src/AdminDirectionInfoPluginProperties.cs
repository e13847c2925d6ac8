/*
 * Settings object for the admin directions plugin, built through the common properties base with
 * its logger and service provider. It offers no settings control of its own, sets no default
 * values, and reports the plugin singleton from the service provider as its plugin info.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.AdminDirectionInfoPlugin;

public class AdminDirectionInfoPluginProperties : GisCore.CommonProperties.CommonProperties
{
    private IPluginInfo? _pluginInfo;

    public override event PropertyChangedEventHandler? PropertyChanged;


    public override IPluginInfo GetPluginInfo()
    {
        return ServiceProvider.GetService<AdminDirectionInfoPlugin>()!;
    }

    public override UserControl? GetControl()
    {
        return null;
    }

    public AdminDirectionInfoPluginProperties(
        ILogger<GisCore.CommonProperties.CommonProperties> logger,
        IServiceProvider serviceProvider
    ) : base(logger, serviceProvider)
    {
        SetDefaultValues();
    }

    public override void SetDefaultValues()
    {

    }
}

/*
 * Holds the integration's one setting, the GisData endpoint, as a property in the RALRIRO
 * category; the constructor resets it, and the plugin record is fetched from the service provider
 * when asked for.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.RALRIROIntegrationPlugin;

/// <summary>
/// Settings of the RALRIRO integration: the GisData service the start-up load reads incidents and
/// vehicles from.
/// </summary>
public class RALRIROIntegrationPluginProperties : CommonProperties
{
    public override event PropertyChangedEventHandler PropertyChanged;

    public RALRIROIntegrationPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider)
        : base(logger, serviceProvider)
    {
        // Runs in the constructor so a new instance starts with an empty endpoint rather than
        // null.
        SetDefaultValues();
    }

    [Category("RALRIRO"), DisplayName("Endpoint GisData"), Description("Služba GisData, z níž se při startu načítají události a vozidla.")]
    public string GisDataEndPoint { get; set; }

    public override IPluginInfo GetPluginInfo()
    {
        // GetService gives null when no RALRIROIntegrationPlugin is registered in the container.
        return ServiceProvider.GetService<RALRIROIntegrationPlugin>();
    }

    public override UserControl GetControl()
    {
        return null;
    }

    public override void SetDefaultValues()
    {
        GisDataEndPoint = string.Empty;
    }
}

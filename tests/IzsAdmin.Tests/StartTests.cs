using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.LayersManagerPlugin;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.OrGISPlugin;
using WELNEVEL.RALRIROIntegrationPlugin.NamedPipes;
using WPFAppCommonClasses;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// The container as App builds it: ScanCustomized over the program's dependencies. Here only the types that load
/// without WPF can be found, which includes what the start chain fetches by type before the window exists.
/// </summary>
public class StartTests
{
    [Fact]
    public void Scan_registers_the_services_the_start_chain_fetches_as_singletons()
    {
        var services = new ServiceCollection().ScanCustomized(null);

        // What App and the main window fetch by type, the interfaces other parts fetch (013 -> IInfoLayers -> IAutoNotice), and
        // an internal service, which only the scan's publicOnly: false finds.
        foreach (var type in new[] { typeof(AppVersion), typeof(DiLogger), typeof(MapVisualizer), typeof(IGisMainForm),
                     typeof(RemoteGisClient), typeof(DockManager), typeof(IConfigurationLoader), typeof(IInfoLayers), typeof(IAutoNotice),
                     typeof(LayersManagerPlugin).Assembly.GetType("WELNEVEL.LayersManagerPlugin.Portal.PortalViewModel", true) })
            Assert.Contains(services, s => s.ServiceType == type && s.Lifetime == ServiceLifetime.Singleton);
    }
}

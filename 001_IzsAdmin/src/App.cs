/*
 * Starts the Admin application: the constructor shows a splash screen, builds the dependency
 * injection container from assemblies already loaded, and sends each resolved plugin through
 * imports-satisfied and initialization callbacks before map layers are set up. Startup then
 * creates the main window, restores its docking layout and bounds, and saves both when the window
 * closes. The container, the plugin list and the layout saver are set in the constructor and
 * shared with the startup, render and exit handlers, which rely on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using Esri.ArcGISRuntime;
using GisPublicContracts.IntegrationInterfaces;
using IzsAdmin.MenuItem;
using IzsAdmin.Properties;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisMainFormCore;
using WELNEVEL.OrGISPlugin;
using WELNEVEL.RALRIROIntegrationPlugin.NamedPipes;
using WPFAppCommonClasses;
using ApplicationType = WELNEVEL.GisCore.ApplicationType;
using Console = System.Console;

namespace IzsAdmin;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App
{
    private readonly ServiceProvider serviceProvider;
    private readonly List<ISinglePlugin> _singlePlugins;
    private readonly WindowBoundsAndLayoutSaver _windowBoundsAndLayoutSaver;
    private MainWindow _mainWindow;
    private readonly IGisMainForm _gisMainForm;
    private readonly ILogger<App> _logger;
    private string _version;
    private DiLogger _diLogger;

    public App()
    {
        using var loggerFactory = LoggerFactory.Create(builder => { builder.AddFilter("*", LogLevel.Trace).AddNLog("nlog.config"); });
        loggerFactory.AddProvider(new NLogLoggerProvider());
        var t = ApplicationType.Admin;
        ControlManager.ShowSplashScreen(t);
        _version = GetVersion();
        ControlManager.SetSplasherVersion(_version);
        ArcGISRuntimeEnvironment.SetLicense(Settings.Default.ArcGISRuntimeLicenceKey);
        StyleManager.ApplicationTheme = new Windows8Theme();

        // Configure dependency injection and configuration
        var services = new ServiceCollection();
        ConfigureServices(services);
        // Every service used below comes from this one provider, which stays alive until the Exit
        // handler added in OnStartup disposes it.
        serviceProvider = services.BuildServiceProvider();

        // AppVersion must be registered, because GetService returns null otherwise and the next
        // line then throws.
        var appVersionConfig = serviceProvider.GetService<AppVersion>();
        appVersionConfig.Version = _version;

        _logger = serviceProvider.GetRequiredService<ILogger<App>>();
        _logger.LogInformation("------------------------START APPLICATION ver.:{0}------------------------", appVersionConfig.Version);

        _diLogger = serviceProvider.GetRequiredService<DiLogger>();
        ApplicationLogging.LoggerFactory = serviceProvider.GetService<ILoggerFactory>();

        // Distinct drops duplicate entries returned under several registrations, so each plugin is
        // counted, initialized and told about rendering once.
        _singlePlugins = serviceProvider.GetServices<ISinglePlugin>().Distinct().ToList();
        _logger.LogInformation($"pocet {_singlePlugins.Count} Pluginu");
        _diLogger.LogInformation($"pocet {_singlePlugins.Count} Pluginu");

        _diLogger.LogInformation("------ vycet pluginu ---------------------");
        _singlePlugins.ForEach(i=> { _diLogger.LogInformation(i.Name ?? "");});
        _diLogger.LogInformation("------------------------------------------");

        // all IPartImportsSatisfiedNotification\
        var pisn = serviceProvider.GetServices<IPartImportsSatisfiedNotification>().Distinct();
        _logger.LogInformation($"pocet {pisn.Count()} PartImportsSatisfiedNotification");
        _diLogger.LogInformation($"pocet {pisn.Count()} PartImportsSatisfiedNotification");
        pisn.Distinct().ForEach(x =>
        {
            x.OnImportsSatisfied();
            _diLogger.LogInformation($"{x.GetType()} - OnImportsSatisfied");
        });

        serviceProvider.GetService<MapVisualizer>().InitOtherVehicleLayers(Settings.Default.GisVehicleProvider);

        _gisMainForm = serviceProvider.GetService<IGisMainForm>();
        _gisMainForm?.Init(t);

        // The pipe client is set up only if it is registered, using receiver and sender pipe names
        // from settings.
        serviceProvider.GetService<RemoteGisClient>()?.Initialize(Settings.Default.PipeReceiverName, Settings.Default.PipeSenderName);

        _singlePlugins.Distinct().ForEach(x =>
        {
            x.Initialized();
            _diLogger.LogInformation($"{x.GetType()} - Initialized");
            _logger.LogInformation($"{x.GetType()} - Initialized");
        });

        var iMapPlugin = serviceProvider.GetService<IMapPlugin>();
        // Layers are sorted only after all plugin Initialized calls have run.
        iMapPlugin?.SortMapLayers();

        var dockManager = serviceProvider.GetService<DockManager>();
        // A single saver instance serves both OnStartup and the default-layout button, so its
        // cached pane list is shared.
        _windowBoundsAndLayoutSaver = new WindowBoundsAndLayoutSaver(dockManager);
            (serviceProvider.GetService<DefaultLayoutButton>()?.Control as RadRibbonButton)!.Command = new RelayCommand(o =>
            {
                // The button reloads the default Layout setting, not the user's saved UserLayout,
                // then redraws the map overlays.
                _windowBoundsAndLayoutSaver.LoadLayout(Settings.Default.Layout);
                iMapPlugin.RefreshGraphicsOverlays();
            });

            serviceProvider.GetService<IRCSGisAdapter>().InvokeGisStarted();
    }

    private string GetVersion()
    {
        return Assembly.GetEntryAssembly().GetName().Version.ToString();
    }

    private void ConfigureServices(ServiceCollection services)
    {
        // Only assemblies already loaded at this point whose full name contains one of the two
        // fragments are scanned, so an assembly loaded later is not registered.
        var currentAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => x.FullName.Contains("WELNEVEL") || x.FullName.Contains("WPFAppCommonClasses")).ToList();
        services.ScanCustomized(currentAssemblies);

        // Logging is reset to NLog alone, configured from nlog.config, with Trace as the minimum
        // level.
        services.AddLogging(loggingBuilder =>
        {
            loggingBuilder.ClearProviders();
            loggingBuilder.SetMinimumLevel(LogLevel.Trace);
            loggingBuilder.AddNLog("nlog.config");
        });
    }

    private void OnStartup(object sender, StartupEventArgs e)
    {
        // The file version comes from the executable's file metadata and can differ from the
        // assembly version logged next.
        var fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
        _logger?.LogInformation("--------------------------------------------------------");
        _logger?.LogInformation("Start aplikace {FileDescription} verze {FileVersion}", fvi.FileDescription, fvi.FileVersion);
        _logger?.LogInformation("Assembly verze {FileVersion}", _version);
        _logger?.LogInformation("--------------------------------------------------------");
        _logger?.LogInformation("Windows ({BitOperatingSystem} bit) verze {OSVersion}, Proces ({BitProcess} bit)", Environment.Is64BitOperatingSystem ? "64" : "32", Environment.OSVersion.Version, Environment.Is64BitProcess ? "64" : "32");
        _mainWindow = serviceProvider.GetService<MainWindow>();

        // The user's saved layout is used first; if it is null, empty or whitespace, the default
        // Layout setting is used instead.
        var previousLayout = Settings.Default.UserLayout;
        if (string.IsNullOrWhiteSpace(previousLayout))
        {
            previousLayout = Settings.Default.Layout;
        }

        // Layout and bounds are applied before Show, so the window first appears already arranged.
        _windowBoundsAndLayoutSaver.LoadLayout(previousLayout);
        _windowBoundsAndLayoutSaver.RestoreWindowBounds(_mainWindow);
        _mainWindow.ContentRendered += MainWindow_ContentRendered;
        // Saving on close gives the next start this session's UserLayout and Bounds.
        _mainWindow.Closing += (_, args) =>
        {
            _windowBoundsAndLayoutSaver.SaveLayout();
            _windowBoundsAndLayoutSaver.SaveBounds(_mainWindow);
        };
        _mainWindow.Show();
        // Disposing the container disposes the main form, whose control manager disposes the plugins.
        Exit += (_, _) => serviceProvider.Dispose();
    }

    private void MainWindow_ContentRendered(object sender, EventArgs e)
    {
        // After the window renders, every plugin is notified first, then the main form.
        _singlePlugins.Distinct().ForEach(x =>
        {
            x.ContentRendered();
            _diLogger.LogInformation($"{x.GetType()} - ContentRendered");
        });
        _gisMainForm.ContentRendered();
    }
}

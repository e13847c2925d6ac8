/*
 * Plugin entry point that serves IConfigurationLoader by forwarding every call to a
 * ConfigurationLoaderViewModel resolved from the service provider in OnImportsSatisfied. Until
 * then, or when the view model is not registered, the calls do nothing, and the getters return
 * false, an empty string or false. ContentRendered loads the empty configuration once the UI has
 * been drawn.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;
using System;
using System.Windows;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.ConfigurationLoaderPlugin;

public class ConfigurationLoaderPlugin : SinglePlugin, IConfigurationLoader
{
    private readonly IServiceProvider _serviceProvider;
    private IMapPlugin? _mapPlugin;
    private ConfigurationLoaderViewModel? _viewModel;

    public override string Title => "Konfigurace";

    public bool PropertiesSaved
    {
        // Reads false, and ignores writes, when no view model is available.
        get => _viewModel?.PropertiesSaved ?? false;
        set
        {
            if (_viewModel != null)
            {
                _viewModel.PropertiesSaved = value;
            }
        }
    }

    public ConfigurationLoaderPlugin(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    protected override void Dispose(bool disposing)
    {
    }

    public override void OnImportsSatisfied()
    {
        _mapPlugin = _serviceProvider?.GetService<IMapPlugin>();
        _viewModel = _serviceProvider?.GetService<ConfigurationLoaderViewModel>();
    }

    public override void Initialized()
    {
        _viewModel?.Initialized();
    }

    public override void ContentRendered()
    {
        // Runs each time the host reports rendered content.
        LoadEmptyConfiguration();
    }

    public void SetRibbonTitle()
    {
        _viewModel?.SetRibbonTitle();
    }

    public void LoadEmptyConfiguration()
    {
        _viewModel?.LoadEmptyConfiguration();
    }

    public string GetSerializedConfiguration()
    {
        return _viewModel?.GetSerializedConfiguration() ?? string.Empty;
    }

    public void SetConfiguration(string configuration)
    {
        _viewModel?.SetConfiguration(configuration);
    }

    public bool SaveActualConfiguration()
    {
        return _viewModel?.SaveActualConfiguration() ?? false;
    }

    public void SetSaved(string configurationName)
    {
        _viewModel?.SetSaved(configurationName);
    }
}

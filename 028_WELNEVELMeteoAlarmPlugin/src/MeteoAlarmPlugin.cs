using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.MeteoAlarmPlugin;

/// <summary>
/// Plugin entry point; it resolves settings, map plugin and view model from the container.
/// </summary>
public class MeteoAlarmPlugin : SinglePlugin
{
    private readonly IServiceProvider _serviceProvider;

    private MeteoAlarmPluginProperties _properties;
    private IMapPlugin _mapPlugin;
    private MeteoAlarmViewModel _viewModel;

    public MeteoAlarmPlugin(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    protected override void Dispose(bool disposing)
    {
    }

    public override void OnImportsSatisfied()
    {
        // Any of these may come back null.
        _properties = _serviceProvider.GetService<MeteoAlarmPluginProperties>();
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _viewModel = _serviceProvider.GetService<MeteoAlarmViewModel>();
    }

    /// <summary>
    /// The view model is itself a registered plugin, and the program calls its Initialized.
    /// </summary>
    public override void Initialized()
    {
    }

    public override void ContentRendered()
    {
    }

    public override string Title => "Výstrahy";
}

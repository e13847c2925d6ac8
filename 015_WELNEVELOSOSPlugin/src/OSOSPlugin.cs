/*
 * Exposes the OSOS plugin to the host. Once imports are satisfied, it pulls its properties, the
 * map plugin and its view model from the service provider. It then relays the view model's save
 * event and passes incident data through to that view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.OSOSPlugin;

public class OSOSPlugin : SinglePlugin, IOsosPlugin
{
    private readonly IServiceProvider? _serviceProvider;
    private OSOSPluginProperties? _properties;
    private IMapPlugin? _mapPlugin;
    private OSOSViewModel? _viewModel;

    public OSOSPlugin(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    protected override void Dispose(bool disposing) { }

    /// <summary>
    /// This must run before Initialized or any IOsosPlugin property access. Until it does,
    /// _viewModel is null, so getters return empty values and setters are discarded.
    /// </summary>
    public override void OnImportsSatisfied()
    {
        _properties = _serviceProvider?.GetService<OSOSPluginProperties>();
        _mapPlugin = _serviceProvider?.GetService<IMapPlugin>();
        _viewModel = _serviceProvider?.GetService<OSOSViewModel>();
        // The view model's save notice is this plugin's, for the integration to relay.
        if (_viewModel != null)
            _viewModel.OSOSSaved += grafikaLists => OSOSSaved?.Invoke(grafikaLists);
    }

    public override void Initialized()
    {
        _viewModel?.Initialized();
    }

    public override void ContentRendered() { }

    public override string Title => "OSOS";

    public event OSOSSavedHandler? OSOSSaved;

    /// <summary>
    /// When no view model was resolved, reads return an empty string and writes are silently
    /// dropped.
    /// </summary>
    string IOsosPlugin.NisIncidentUuid
    {
        get => _viewModel?.NisIncidentUuid ?? string.Empty;
        set
        {
            if (_viewModel != null)
                _viewModel.NisIncidentUuid = value;
        }
    }

    Dictionary<string, string> IOsosPlugin.IncidentInfo
    {
        // Without a view model, each read returns a new empty dictionary, so changes made to it
        // are not kept.
        get => _viewModel?.IncidentInfo ?? new Dictionary<string, string>();
        set
        {
            if (_viewModel != null)
                _viewModel.IncidentInfo = value;
        }
    }
}

/*
 * Resolves the map plugin and both side-menu layer expanders from the service provider, then puts
 * a layer tree control into each expander. Both trees are built around the same map plugin
 * instance. The work happens in OnImportsSatisfied, so the expanders and the map plugin must
 * already be registered. An expander that is missing, or whose Control is not a RadExpander,
 * simply gets no tree.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.LayersManagerPlugin.Converters;
using WELNEVEL.LayersManagerPlugin.MapLayersControl.Graphic;
using WELNEVEL.LayersManagerPlugin.MapLayersControl.MenuItem;
using Telerik.Windows.Controls;

namespace WELNEVEL.LayersManagerPlugin.MapLayers;

public class MapLayersControlViewModel : IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider;
    private BasemapLayersControlExpander _expander;
    private IMapPlugin _mapPlugin;
    private MapLayersControl.Graphic.MapLayersControl _mapLayersControl;
    private OperationalLayersControlExpander _expander2;
    private OperationalLayersControl _mapLayersControl2;

    public MapLayersControlViewModel(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public void OnImportsSatisfied()
    {
        // Both layer controls subscribe to this plugin's MapConfigChanged in their constructors,
        // so it has to resolve before either of them is built.
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();

        _expander = _serviceProvider.GetService<BasemapLayersControlExpander>();

        if (_expander?.Control is RadExpander expander)
        {
            // The tree becomes the expander's content, so it only appears inside that side-menu
            // panel.
            _mapLayersControl = new MapLayersControl.Graphic.MapLayersControl(_mapPlugin);
            expander.Content = _mapLayersControl;
        }

        _expander2 = _serviceProvider.GetService<OperationalLayersControlExpander>();

        if (_expander2?.Control is RadExpander expander2)
        {
            _mapLayersControl2 = new OperationalLayersControl(_mapPlugin);
            expander2.Content = _mapLayersControl2;
        }
    }
}

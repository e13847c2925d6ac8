/*
 * Gives layer-configuration code access to the main, overview and secondary map views and keeps
 * two observable layer collections, base and operational. The constructor only stores the service
 * provider, and the map services are looked up later in OnImportsSatisfied, so the view properties
 * depend on that call having run.
 */
using System;
using System.Collections.ObjectModel;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.LayersManagerPlugin.LayerConfiguration;

public class LayerConfigurationModel : IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// 主视图服务
    /// </summary>
    private IMapPlugin _mapPlugin;
    /// <summary>
    /// 鹰眼服务
    /// </summary>
    private IOverviewMapPlugin _overviewMapPlugin;
    
    /// <summary>
    /// 小地图视图服务
    /// </summary>
    private ISecondaryMap _secondaryMap;
    
    /// <summary>
    /// Unlike the other two views this has no null check, so it needs OnImportsSatisfied to have
    /// resolved an IMapPlugin first.
    /// </summary>
    public MapView MapView => _mapPlugin.MapView;
    
    public MapView OverviewMapView =>  _overviewMapPlugin?.MapView;
    
    public MapView SecondaryMapView => _secondaryMap?.MapView;
    
    /// <summary>
    /// 底图图层组
    /// </summary>
    public ObservableCollection<Layer> BaseLayers { get; set; } = new();
    
    /// <summary>
    /// 操作图层组
    /// </summary>
    public ObservableCollection<Layer> OperationalLayers { get; set; } = new();

    public LayerConfigurationModel(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }
    
    public void OnImportsSatisfied()
    {
        // GetService returns null for an unregistered service, which the two null-conditional view
        // properties pass on as a null view.
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _secondaryMap = _serviceProvider.GetService<ISecondaryMap>();
        _overviewMapPlugin = _serviceProvider.GetService<IOverviewMapPlugin>();
    }
}

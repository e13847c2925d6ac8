/*
 * Vehicle grid in which double-clicking a row zooms the map to that vehicle's point at the default
 * zoom scale. The map plugin and the settings are taken from the service provider in
 * OnImportsSatisfied. Until that runs, the plugin is null and double-clicks do nothing.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class ZssVehiclesControl : UserControl, IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider;

    private IMapPlugin? _mapPlugin;
    private OrGISPluginProperties? _properties;

    public ZssVehiclesControl(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        InitializeComponent();
    }
    private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (e.OriginalSource is not System.Windows.FrameworkElement originalSource) return;

        // Walks up from the clicked element, so clicks on cell content still find their row.
        // Clicks outside any row return.
        Telerik.Windows.Controls.GridView.GridViewRow? gridViewRow = originalSource.ParentOfType<Telerik.Windows.Controls.GridView.GridViewRow>();

        if (gridViewRow?.DataContext is not MapVehicle mapVehicle) return;

        // Only point geometries are zoomed to. A vehicle with no feature or another geometry stops
        // here.
        if (mapVehicle.DynamicFeature?.Geometry is not Point dto) return;

        // The null-conditional call skips evaluating its arguments when the plugin is null. The
        // returned task is not awaited.
        _mapPlugin?.ZoomToAsync(dto.X, dto.Y, _properties!.DefaultZoomScale);

    }

    public void OnImportsSatisfied()
    {
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _properties = _serviceProvider.GetService<OrGISPluginProperties>();
    }
}

/*
 * Measures how long the map takes to draw and tracks the state of each layer, publishing both
 * through Model. OnImportsSatisfied must run first: it resolves the map plugin and expander
 * manager and subscribes to map events. Initialized then uses the expander manager to register the
 * statistics control. A stopwatch is restarted when drawing starts and read when it completes, and
 * a completed draw is recorded only if the view extent differs from the last recorded one.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.JalnoRio.MapRendering;

public class MapRenderingViewModel: IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider;
    public MapRenderingModel Model { get; }

    private IMapPlugin _mapPlugin;
    private IExpanderManager _expanderManager;

    private ICommand _resetRenderingStatsCmd;
    private readonly Stopwatch _renderingStopwatch;
    private ICommand _showLayersInfoWindowCmd;
    private Envelope _lastExtent = null;

    public MapRenderingViewModel(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        Model = new MapRenderingModel();
        _renderingStopwatch = new Stopwatch();
    }

    public void OnImportsSatisfied()
    {
        // GetService returns null for an unregistered service, and the subscription below would
        // then throw, so IMapPlugin must be registered.
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _expanderManager = _serviceProvider.GetService<IExpanderManager>();
        _mapPlugin.MapConfigChanged += _mapPlugin_MapConfigChanged;
        _mapPlugin.MapView.LayerViewStateChanged += MapViewOnLayerViewStateChanged;
        _mapPlugin.MapView.DrawStatusChanged += MapViewOnDrawStatusChanged;
    }

    private void _mapPlugin_MapConfigChanged(object sender, EventArgs e)
    {
        // Entries are rebuilt as the layers of the new configuration report their state.
        Model.LayerStatusInfos.Clear();

    }

    private void MapViewOnLayerViewStateChanged(object sender, LayerViewStateChangedEventArgs e)
    {
        // Layers are matched by Id, so each layer keeps one entry that is updated in place; a null
        // Error means the state carries no error.
        var item = Model.LayerStatusInfos.FirstOrDefault(x => x.Layer.Id == e.Layer.Id);
        if (item == null)
        {
            var newItem = new LayerStatusInfo
            {
                Layer = e.Layer,
                Error = e.LayerViewState.Error?.Message,
                Status = e.LayerViewState.Status
            };
            Model.LayerStatusInfos.Add(newItem);
        }
        else
        {
            item.Status = e.LayerViewState.Status;
            item.Error = e.LayerViewState.Error?.Message;
        }
        
    }
    
    private bool AreEnvelopesEqual(Envelope envelope1, Envelope envelope2)
    {
        // A null on either side counts as different, so the first completed draw, while
        // _lastExtent is still null, is always recorded. Coordinates are compared exactly.
        if (envelope1 == null || envelope2 == null)
        {
            return false;
        }

        return (envelope1.XMin == envelope2.XMin &&
                envelope1.YMin == envelope2.YMin &&
                envelope1.XMax == envelope2.XMax &&
                envelope1.YMax == envelope2.YMax);
    }

    private void MapViewOnDrawStatusChanged(object sender, DrawStatusChangedEventArgs e)
    {
        if (e.Status == DrawStatus.InProgress)
        {
            _renderingStopwatch.Restart();
        }
        // The extent is read for every status, from the target geometry of the center-and-scale
        // viewpoint; a null anywhere along the chain yields null.
        var envelope = _mapPlugin?.MapView?.GetCurrentViewpoint(ViewpointType.CenterAndScale)?.TargetGeometry?.Extent;
        if (e.Status != DrawStatus.Completed || AreEnvelopesEqual(_lastExtent, envelope))
        {
            return;
        }
        // The extent is remembered only for Completed events, so a later Completed event at that
        // same extent is then skipped.
        _lastExtent = envelope;
        if (e.Status == DrawStatus.Completed)
        {
            _renderingStopwatch.Stop();
            MapPluginOnMapRendered();
        }
    }

    private void MapPluginOnMapRendered()
    {

        // Zero ticks means the stopwatch has never run, so no sample is added.
        if (_renderingStopwatch.ElapsedTicks == 0)
        {
            return;
        }
        // Whole milliseconds become seconds, so 1234 ms is stored as 1.234. Average, maximum and
        // minimum are recomputed over the full list on each draw.
        double lastRenderTime = _renderingStopwatch.ElapsedMilliseconds/1000.0;
        Model.LastRenderTime = lastRenderTime;
        Model.LastRenderTimes.Add(lastRenderTime);
        Model.AvgRenderTime = Model.LastRenderTimes.Average();
        Model.MaxRenderTime = Model.LastRenderTimes.Max();
        Model.MinRenderTime = Model.LastRenderTimes.Min();
        Model.MapSrid = _mapPlugin.GetSpatialReference().Wkid;
        Model.Count++;


    }

    public void Initialized()
    {
        // The control binds to this view model, and _expanderManager must already be set by
        // OnImportsSatisfied.
        MapRenderingControl mrw = new MapRenderingControl()
        {
            DataContext = this
        };
        
        _expanderManager.RegisterExpander(mrw, "Statistiky mapy", "/WELNEVEL.JalnoRio;component/Images/MapRendering/speedometer.png", "OthersRibbonTab/SettingsRibbonGroup/", 0, 250, 200, null);
    }
    
    public ICommand ResetRenderingStatsCmd
    {
        get =>
            _resetRenderingStatsCmd ??= new RelayCommand(o =>
            {
                ResetRenderingStats();
            });
    }

    public ICommand ShowLayersInfoWindowCmd
    {
        get =>
            _showLayersInfoWindowCmd ??= new RelayCommand(o =>
            {
                ShowLayersInfoWindow();
            });
    }

    private void ShowLayersInfoWindow()
    {
        // Each call opens a new non-modal window, centered on and owned by the main window and
        // bound to this view model.
        LayerViewStateWindow mw = new LayerViewStateWindow()
        {
            DataContext = this,
            Owner = Application.Current.MainWindow,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };
        mw.Show();
    }
    
    private void ResetRenderingStats()
    {
        // Only the timing values and their list are cleared; Count, MapSrid and the layer entries
        // keep their values.
        Model.AvgRenderTime = null;
        Model.LastRenderTime = null;
        Model.MaxRenderTime = null;
        Model.MinRenderTime = null;
        Model.LastRenderTimes.Clear();
    }

    
}

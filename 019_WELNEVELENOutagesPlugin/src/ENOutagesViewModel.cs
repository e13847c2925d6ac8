/*
 * Connects an electricity-outage map plugin to the host GIS application. OnImportsSatisfied
 * resolves services from the container, and Initialized then subscribes to model, map-extent,
 * bookmark and property events and binds the ribbon toggle and menu checkbox to Model.IsEnabled,
 * so it must run after OnImportsSatisfied. Setting IsEnabled to true creates the client, loads the
 * kartogram, refreshes layers and starts a periodic refresh timer; setting it to false stops the
 * timer, disposes the model and clears the dynamic layers. Extent changes go through a throttle,
 * which re-selects the kartogram level from configured scale bands when the scale changed and then
 * reloads places for the new extent.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.ENOutagesPlugin.Controls;
using WELNEVEL.ENOutagesPlugin.Graphics;
using WELNEVEL.ENOutagesPlugin.MenuItems;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.ENOutagesPlugin;

/// <summary>
/// Serves as the data source of ENOutagesControl; the host calls OnImportsSatisfied through
/// IPartImportsSatisfiedNotification.
/// </summary>
public class ENOutagesViewModel : IPartImportsSatisfiedNotification
{
    #region Fields

    private ILogger<ENOutagesPlugin> _logger;
    private IServiceProvider _serviceProvider;
    private IControlManager _controlManager;
    private IExpanderManager _expanderControler;
    private IMapBookmark _mapBookmark;
    private IMapPlugin _mapPlugin;
    private MapVisualizer _mapVisualizer;

    private ENOutagesPluginProperties _properties;
    private ENOutagesControl _enoutagesControl;
    private ThrottleTimer _throttle;
    private ICommand _updateDataCmd;
    /// <summary>
    /// Scale seen by the last throttled extent handling; it is reset to 0 on disable, so the first
    /// extent change after re-enabling also re-evaluates the kartogram level.
    /// </summary>
    private double _lastScale;
    /// <summary>
    /// Created lazily by StartPlugin and reused across enable cycles, so TimerOnTick is attached
    /// only once.
    /// </summary>
    private DispatcherTimer _timer;

    #endregion

    #region Commands

    /// <summary>
    /// Created on first access and cached; the model is marked busy for the whole refresh.
    /// </summary>
    public ICommand UpdateDataCmd => _updateDataCmd ??= new RelayCommand(async (o) =>
    {
        if (Model == null) return;
        Model.Busy();
        await Model.UpdateAllData();
        Model.Ready();
    });

    #endregion

    #region Properties

    public Model Model { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Only the provider and logger are stored here; every other dependency is resolved in
    /// OnImportsSatisfied.
    /// </summary>
    public ENOutagesViewModel
        (IServiceProvider serviceProvider, ILogger<ENOutagesPlugin> logger)
    {
        _logger = logger;
        _serviceProvider = serviceProvider;
    }

    #endregion

    #region IPartImportsSatisfiedNotification Interface

    public void OnImportsSatisfied()
    {
        // GetService returns null for unregistered services, so each of these fields may be null,
        // which is why later methods guard them.
        _controlManager = _serviceProvider.GetService<IControlManager>();
        _expanderControler = _serviceProvider.GetService<IExpanderManager>();
        _mapBookmark = _serviceProvider.GetService<IMapBookmark>();
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
        _properties = _serviceProvider.GetService<ENOutagesPluginProperties>();

        Model = _serviceProvider.GetService<Model>();

        _enoutagesControl = new ENOutagesControl(this);
        // ExtentChangedThrottle is handed to a ThrottleTimer with 500 as its first argument;
        // MapPluginOnMapExtentChanged only invokes this timer, never the handler directly.
        _throttle = new ThrottleTimer(500, ExtentChangedThrottle);
    }

    /// <summary>
    /// Disables the model when the plugin is switched off and enables it only when it is both
    /// enabled and active; an enabled but inactive plugin leaves IsEnabled unchanged.
    /// </summary>
    private void PropertiesOnCommonPropertiesUpdated()
    {
        if (_properties == null || Model == null) return;
        if (!_properties.EnabledPlugin)
            Model.IsEnabled = false;
        if (_properties is {EnabledPlugin: true, Active: true })
            Model.IsEnabled = true;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Each call subscribes the handlers again, so a second call would make every event fire its
    /// handler twice.
    /// </summary>
    public void Initialized()
    {
        if (Model != null)
        {
            Model.PropertyChanged += ModelOnPropertyChanged;
        }

        if (_mapPlugin != null)
        {
            _mapPlugin.MapExtentChanged += MapPluginOnMapExtentChanged;
        }

        if (_mapBookmark != null)
        {
            _mapBookmark.ContextLoaded += MapBookmarkOnContextLoaded;
        }

        if (_properties != null)
        {
            _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
        }

        var expanderData =
            _expanderControler?.RegisterExpander(_enoutagesControl,
                "Výpadky v dodávce elektřiny",
                "/WELNEVEL.ENOutagesPlugin;component/Images/no-flash.png",
                "OthersRibbonTab/SettingsRibbonGroup");

        // Two-way binding lets the ribbon toggle write Model.IsEnabled, which reaches
        // ModelOnPropertyChanged and starts or stops the plugin.
        expanderData?.ToggleButton.SetBinding(
            ToggleButton.IsCheckedProperty, new Binding("IsEnabled")
        {
            Source = Model,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        });

        // The toggle is hidden whenever the plugin is disabled in the properties.
        expanderData?.ToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding("EnabledPlugin")
        {
            Source = _properties,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            Converter = new BooleanToVisibilityConverter(),
        });

        // The menu checkbox binds to the same IsEnabled and EnabledPlugin sources as the expander
        // toggle, so both controls show the same state.
        if (_controlManager?.GetMenuControl(typeof(ShowENOutagesCheckButton)).Control is CheckBox checkBox)
        {
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsEnabled")
            {
                Source = Model,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            checkBox?.SetBinding(UIElement.VisibilityProperty, new Binding("EnabledPlugin")
            {
                Source = _properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger =  UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });
        }

        if (_mapVisualizer != null && _mapPlugin != null)
        {

            // The visualizer's layers are read right after this call to register popups, so it
            // runs first.
            _mapVisualizer.Initialize();

            //Register tooltip
            _mapPlugin.RegisterPopupContent(_mapVisualizer.DObnDetailLayer.Id, new DetailToolTip());
            _mapPlugin.RegisterPopupContent(_mapVisualizer.DVypDetailLayer.Id, new DetailToolTip());
            // The kartogram layer gets its own tooltip type, while both detail layers share
            // DetailToolTip.
            _mapPlugin.RegisterPopupContent(_mapVisualizer.KartogramLayer.Id, new DobaToolTip());
        }
    }

    #endregion
    
    #region Private methods

    /// <summary>
    /// Stops only the timer and the model's resources; the Model instance stays and is reused when
    /// StartPlugin runs again.
    /// </summary>
    private void Dispose()
    {
        _timer?.Stop();
        Model?.Dispose();
    }

    /// <summary>
    /// Scale is compared with the previous call, so panning at an unchanged scale (e.g. 1:50000 to
    /// 1:50000) skips UpdateKartogram, while places are reloaded for the extent on every call.
    /// </summary>
    private async void ExtentChangedThrottle()
    {
        var scale = _mapPlugin?.GetScale() ?? 0d;
        if (scale != _lastScale)
        {
            UpdateKartogram(_mapPlugin?.GetScale() ?? 0d);
        }
        _lastScale = scale;

        if (Model != null && _mapPlugin != null)
        {
            Model.Busy();
            await Model.UpdateMistoByExtent(_mapPlugin.GetExtent());
            Model.Ready();
        }
    }

    /// <summary>
    /// Map bookmark context loaded
    /// </summary>
    private void MapBookmarkOnContextLoaded()
    {
        if (Model == null) return;

        // A plugin disabled in the properties always ends with IsEnabled false, whatever the
        // bookmark's layers show.
        if (_properties?.EnabledPlugin == false)
        {
            Model.IsEnabled = false;
            return;
        }

        // A missing visualizer counts as no visible layer, which leaves the plugin disabled.
        Model.IsEnabled = _mapVisualizer?.IsAnyLayerVisible() ?? false;

        if (Model.IsEnabled)
        {   
            if (Model.ShowDObn)
            {
                Model.ShowDObn = true;
            }
            if (Model.ShowDVyp)
            {
                Model.ShowDVyp = true;
            }
            if (Model.ShowDetail)
            {
                Model.ShowDetail = true;
            }

            if (Model.ShowDistributors)
            {
                Model.ShowDistributors = true;
            }
        }
    }

    private void MapPluginOnMapExtentChanged(Envelope extent, double scale, double resolution)
    {
        _throttle.Invoke();
    }

    /// <summary>
    /// Dispatches on the changed property name; async void because it is an event handler.
    /// </summary>
    private async void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (Model == null) return;
        if (e.PropertyName == "IsEnabled")
        {
            if (Model.IsEnabled)
            {
                await StartPlugin();
            }
            else
            {
                // The timer stops before layers are cleared, so no scheduled refresh repopulates
                // them after disabling.
                Dispose();
                _mapVisualizer?.ClearDynamicLayers();
                _mapVisualizer?.UpdateVisibilityLayers();
                _lastScale = 0d;
            }
        }

        if (e.PropertyName ==  "ShowDVyp" || e.PropertyName ==  "ShowDObn")
        {
            // The level is recomputed only while at least one kartogram is shown, but visibility
            // is always updated, so hiding both hides their layers.
            if (Model.ShowDObn || Model.ShowDVyp)
            {
                Model.ClearLast();
                UpdateKartogram(_mapPlugin?.GetScale() ?? 0d);
            }
            _mapVisualizer?.UpdateVisibilityLayers();
        }

        if (e.PropertyName == "DObnValue" || e.PropertyName == "DVypValue")
        {
            // Changing either threshold value refilters the places already loaded.
            await Model.FilterMisto();
        }

        if (e.PropertyName == "ShowDistributors")
        {
            _mapVisualizer?.SetVisibleDistributorsLayer(Model.ShowDistributors);
        }
    }

    /// <summary>
    /// The client is created before the kartogram loads. Ready is called before UpdateKartogram
    /// because that method brackets itself with its own Busy and Ready.
    /// </summary>
    private async Task StartPlugin()
    {
        if (Model == null) return;
        Model.Busy();
        await Model.CreateClient();
        await Model.LoadKartogram();
        Model?.Ready();

        UpdateKartogram(_mapPlugin?.GetScale() ?? 0d);

        _mapVisualizer?.RefreshServiceLayer();
        _mapVisualizer?.RefreshDistributorsLayer();
        _mapVisualizer?.UpdateVisibilityLayers();

        if (_timer == null)
        {
            _timer = new DispatcherTimer();
            _timer.Tick += TimerOnTick;
        }

        // The timer runs only for a positive interval in seconds; e.g. 300 refreshes every five
        // minutes, and 0 leaves automatic refresh off.
        if (_properties?.UpdateDataInterval > 0)
        {
            _timer.Interval = TimeSpan.FromSeconds(_properties.UpdateDataInterval);
            _timer.Start();
        }
    }

    private async void TimerOnTick(object sender, EventArgs e)
    {
        if (Model == null) return;
        Model.Busy();
        // Stopping the timer during the update keeps a slow refresh from overlapping the next
        // tick; it restarts only if the plugin is still enabled, so disabling mid-update leaves it
        // stopped.
        _timer.Stop();
        await Model.UpdateAllData();
        if (Model.IsEnabled)
            _timer.Start();
        Model.Ready();
    }

    /// <summary>
    /// Each band is half-open: MinScale is an exclusive upper bound and MaxScale an inclusive lower
    /// bound. For example, with OkresMinScale 500000 and OkresMaxScale 200000, scale 300000 calls
    /// SetOkres. Bands are checked from Kraj to Detail, so with overlapping bands the last match
    /// wins, and a scale matching none leaves the level unchanged.
    /// </summary>
    private void UpdateKartogram(double scale)
    {
        if (Model == null || _properties == null) return;
        Model.Busy();

        if (_properties.KrajMinScale > scale && scale >= _properties.KrajMaxScale)
        {
            Model.SetKraj();
            _mapVisualizer?.UpdateVisibilityLayers();
        }

        if (_properties.OkresMinScale > scale && scale >= _properties.OkresMaxScale)
        {
            Model.SetOkres();
            _mapVisualizer?.UpdateVisibilityLayers();
        }

        if (_properties.OrpMinScale > scale && scale >= _properties.OrpMaxScale)
        {
            Model.SetOrp();
            _mapVisualizer?.UpdateVisibilityLayers();
        }

        if (_properties.ObecMinScale > scale && scale >= _properties.ObecMaxScale)
        {
            Model.SetObec();
            _mapVisualizer?.UpdateVisibilityLayers();
        }

        if (_properties.CastObceMinScale > scale && scale >= _properties.CastObceMaxScale)
        {
            Model.SetCastObce();
            _mapVisualizer?.UpdateVisibilityLayers();
        }

        if (_properties.DetailMinScale > scale && scale >= _properties.DetailMaxScale)
        {
            Model.SetDetail();
            _mapVisualizer?.UpdateVisibilityLayers();
        }

        Model.Ready();
    }
    #endregion
}

/*
 * Connects weather-warning data (Model) and its map layer (MapVisualizer) to ribbon controls and
 * to mouse events on the main and secondary maps. OnImportsSatisfied must run first: it resolves
 * services, creates the refresh and throttle timers and subscribes to events. Initialized then
 * sets up the visualizer and binds the ribbon controls. Reloads come from the timer tick, a map
 * refresh, a settings update and the only-active toggle, and each one awaits
 * Model.UpdateMeteoAlarmData before MapVisualizer.SetRenderer. Mouse moves over the map holding
 * the warnings store the position and map size on Model and reach Model.ShowMaptip through the
 * throttle timer.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.MeteoAlarmPlugin.Convertors;
using WELNEVEL.MeteoAlarmPlugin.MenuItems;
using WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;
using WELNEVEL.MeteoAlarmPlugin.Model;
using BooleanToVisibilityConverter = System.Windows.Controls.BooleanToVisibilityConverter;

namespace WELNEVEL.MeteoAlarmPlugin;

/// <summary>
/// Acts as both the plugin entry point and the binding source for the ribbon. Most of its handlers
/// return early unless IsOk and IsEnabled are both true.
/// </summary>
public class MeteoAlarmViewModel : SinglePlugin, INotifyPropertyChanged, IMeteoAlarmPlugin
{
    /// <summary>
    /// Every dependency is resolved from this provider in OnImportsSatisfied, not injected through
    /// the constructor.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<MeteoAlarmViewModel> _logger;

    /// <summary>
    /// Optional services: these stay null when no implementation is registered, and every use
    /// checks for that.
    /// </summary>
    private ISecondaryMap? _secondaryMap;
    private IMapBookmark? _mapBookmark;
    private INotificationManager? _notificationManager;
    
    /// <summary>
    /// Used only in InitializedControls to look up ribbon controls by their menu item type.
    /// </summary>
    private IControlManager? _controlManager;

    /// <summary>
    /// Null until OnImportsSatisfied runs; the event handlers dereference it with the
    /// null-forgiving operator and rely on that order.
    /// </summary>
    private DispatcherTimer? _dispatcherTimer;

    public override string Title { get; } = "Výstrahy";

    public INotificationManager? NotificationManager
    {
        get => _notificationManager;
        set => _notificationManager = value;
    }

    /// <summary>
    /// Declared non-null with null!, but GetService returns null for an unregistered service, so
    /// the later null checks on these properties still matter.
    /// </summary>
    public IMapPlugin MapPlugin { get; set; } = null!;

    public MeteoAlarmPluginProperties Properties { get; set; } = null!;

    /// <summary>
    /// Recomputed on every read and never cached; bound controls only see a change when
    /// PropertyChanged is raised for it in PropertiesOnCommonPropertiesUpdated.
    /// </summary>
    public bool IsOk => CheckPropertiesOk();

    /// <summary>
    /// Reads false while Properties is null, which keeps handlers inert before the services are
    /// resolved.
    /// </summary>
    public bool IsEnabled => Properties?.IsEnabled ?? false;

    public MapVisualizer MapVisualizer { get; private set; } = null!;
    
    public MeteoAlarmModel Model { get; private set; } = null!;

    public ISecondaryMap? SecondaryMap => _secondaryMap;

    /// <summary>
    /// Only stores the provider and logger, so nothing here is usable until OnImportsSatisfied has
    /// run.
    /// </summary>
    public MeteoAlarmViewModel(IServiceProvider serviceProvider, ILogger<MeteoAlarmViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    protected override void Dispose(bool disposing)
    {
    }

    public override void OnImportsSatisfied()
    {
        // The ! only silences the nullable warning; the value can still be null at runtime.
        MapPlugin = _serviceProvider.GetService<IMapPlugin>()!;
        Properties = _serviceProvider.GetService<MeteoAlarmPluginProperties>()!;
        _notificationManager = _serviceProvider.GetService<INotificationManager>();
        MapVisualizer = _serviceProvider.GetService<MapVisualizer>()!;
        _controlManager = _serviceProvider.GetService<IControlManager>();
        Model = _serviceProvider.GetService<MeteoAlarmModel>()!;
        _secondaryMap = _serviceProvider.GetService<ISecondaryMap>();
        _mapBookmark = _serviceProvider.GetService<IMapBookmark>();

        // TimeSpan(hours, minutes, seconds), so RefreshTime is in minutes: a value of 5 gives a
        // five-minute interval. Properties is read here before any null check, so
        // MeteoAlarmPluginProperties must be registered.
        _dispatcherTimer = new DispatcherTimer { Interval = new TimeSpan(0, Properties.RefreshTime, 0) };
        // The handler is attached even if the timer is not started, so a later Start in
        // PropertiesOnCommonPropertiesUpdated needs no resubscription.
        _dispatcherTimer.Tick += DispatcherTimerOnTick;
        // The timer starts only with complete settings; otherwise it waits for a settings update
        // to start it.
        if (IsOk)
        {
            _dispatcherTimer.Start();
        }

        if (Properties != null && Model != null)
        {
            // Mouse moves call this timer instead of Model.ShowMaptip directly. If Properties or
            // Model is missing it is never created, and maptips are never requested.
            _throttleTimer = new ThrottleTimer(Properties.QueryThrottleTime, Model.ShowMaptip);
        }

        if (MapPlugin != null)
        {
            // Refreshing the main map reloads the data; mouse move and overlay leave drive the
            // maptip when the warnings are on the main map.
            MapPlugin.MapRefresh += MapPluginOnMapRefresh;
            MapPlugin.MapMouseMove += MapPlugin_MapMouseMove;
            MapPlugin.OverlayMouseLeave += MapPlugin_OverlayMouseLeave;
        }

        if (_secondaryMap != null)
        {
            // Secondary-map mouse events drive the maptip only while Model.IsSecondaryMap is true;
            // see the handlers below.
            _secondaryMap.MapMouseMove += SecondaryMapOnMapMouseMove;
            _secondaryMap.MapMouseLeave += SecondaryMapOnMapMouseLeave;
        }

        if (Properties != null)
        {
            // Settings changes go through PropertiesOnCommonPropertiesUpdated, which reloads data
            // and restarts the timer.
            Properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
        }
    }

    public override void Initialized()
    {
        // Must come after OnImportsSatisfied, because MapVisualizer is resolved there.
        MapVisualizer?.Initialize();
        
        // Each control lookup below may return null when the menu item is not registered; that
        // control is then skipped.
        InitializedControls();
    }
    
    private void InitializedControls()
    {
        
        // Viditelnost kontextového tabu
        var ribbonControl = _controlManager?.GetMenuControl(typeof(MeteoAlarmContextualGroup))?.Control;
        // The contextual group's active state depends on three booleans: layer visibility, IsOk
        // and IsEnabled. The converter combines them.
        if (ribbonControl != null)
        {
            // bind další podmínky (Viditelnost vrstev atd.)
            var mb = new MultiBinding
            {
                Bindings = {
                    new Binding(nameof(MapVisualizer.IsMeteoAlarmLayerVisible))
                    {
                        // Layer visibility is the only source here that MapVisualizer raises
                        // changes for. IsOk and IsEnabled are OneWay because they are read-only
                        // computed properties.
                        Source = MapVisualizer!,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    },
                    new Binding(nameof(IsOk))
                    {
                        Source = this,
                        Mode = BindingMode.OneWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    },
                    new Binding(nameof(IsEnabled))
                    {
                        Source = this,
                        Mode = BindingMode.OneWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    }
                },
                NotifyOnSourceUpdated = true,
                Converter = new MultiBoolToBoolConverter()
            };
            // Attaches the combined binding to the group's IsActive property.
            ribbonControl.SetBinding(RadRibbonContextualGroup.IsActiveProperty, mb);
        }
        
        // Zobraz mapu výstraha CheckButton
        var control = _controlManager?.GetMenuControl(typeof(ShowMeteoAlarmCheckButton))?.Control as CheckBox;
        // Two-way, so ticking the box shows or hides the layer, and code that sets
        // IsMeteoAlarmLayerVisible updates the box.
        control?.SetBinding(ToggleButton.IsCheckedProperty,new Binding(nameof(MapVisualizer.IsMeteoAlarmLayerVisible))
        {
            Source = MapVisualizer!,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
        });
        if (control != null)
        {
            // The check box's visibility combines Model.IsSecondaryMap with IsOk and IsEnabled
            // through a visibility converter.
            var mb1 = new MultiBinding
            {
                Bindings = {
                    new Binding(nameof(MeteoAlarmModel.IsSecondaryMap))
                    {
                        Source = Model!,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    },
                    new Binding(nameof(IsOk))
                    {
                        Source = this,
                        Mode = BindingMode.OneWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    },
                    new Binding(nameof(IsEnabled))
                    {
                        Source = this,
                        Mode = BindingMode.OneWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    }
                },
                NotifyOnSourceUpdated = true,
                Converter = new MultiBoolToVisibilityConverter()
            };
            control.SetBinding(UIElement.VisibilityProperty, mb1);
        }
        
        
        // Přidej tlačítka BBOX - temperature
        var temperatureRibbonToggleButton = _controlManager?.GetMenuControl(typeof(TemperatureRibbonToggleButton))?.Control as ToggleButton;
        if (temperatureRibbonToggleButton != null)
        {
            // Every category button shares PressButtonsCmd and passes itself as the parameter, so
            // PressButtons can read its Tag (the ids) and its IsChecked state.
            temperatureRibbonToggleButton.Command = PressButtonsCmd;
            temperatureRibbonToggleButton.CommandParameter = temperatureRibbonToggleButton;
            // The standard converter maps true to Visible and false to Collapsed. A button is
            // hidden when Model reports no warning of its category, e.g. AnyTemperature false
            // collapses the temperature button.
            temperatureRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyTemperature))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - wind
        var windRibbonToggleButton = _controlManager?.GetMenuControl(typeof(WindRibbonToggleButton))?.Control as ToggleButton;
        if (windRibbonToggleButton != null)
        {
            // Same wiring as temperature; visibility follows Model.AnyWind.
            windRibbonToggleButton.Command = PressButtonsCmd;
            windRibbonToggleButton.CommandParameter = windRibbonToggleButton;
            windRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyWind))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - snow
        var snowRibbonToggleButton = _controlManager?.GetMenuControl(typeof(SnowRibbonToggleButton))?.Control as ToggleButton;
        if (snowRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnySnow.
            snowRibbonToggleButton.Command = PressButtonsCmd;
            snowRibbonToggleButton.CommandParameter = snowRibbonToggleButton;
            snowRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnySnow))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - ice
        var iceRibbonToggleButton = _controlManager?.GetMenuControl(typeof(IceRibbonToggleButton))?.Control as ToggleButton;
        if (iceRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnyIce.
            iceRibbonToggleButton.Command = PressButtonsCmd;
            iceRibbonToggleButton.CommandParameter = iceRibbonToggleButton;
            iceRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyIce))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - storm
        var stormRibbonToggleButton = _controlManager?.GetMenuControl(typeof(StormRibbonToggleButton))?.Control as ToggleButton;
        if (stormRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnyStorm.
            stormRibbonToggleButton.Command = PressButtonsCmd;
            stormRibbonToggleButton.CommandParameter = stormRibbonToggleButton;
            stormRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyStorm))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - rain
        var rainRibbonToggleButton = _controlManager?.GetMenuControl(typeof(RainRibbonToggleButton))?.Control as ToggleButton;
        if (rainRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnyRain.
            rainRibbonToggleButton.Command = PressButtonsCmd;
            rainRibbonToggleButton.CommandParameter = rainRibbonToggleButton;
            rainRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyRain))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - water
        var waterRibbonToggleButton = _controlManager?.GetMenuControl(typeof(WaterRibbonToggleButton))?.Control as ToggleButton;
        if (waterRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnyWater.
            waterRibbonToggleButton.Command = PressButtonsCmd;
            waterRibbonToggleButton.CommandParameter = waterRibbonToggleButton;
            waterRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyWater))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - fire
        var fireRibbonToggleButton = _controlManager?.GetMenuControl(typeof(FireRibbonToggleButton))?.Control as ToggleButton;
        if (fireRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnyFire.
            fireRibbonToggleButton.Command = PressButtonsCmd;
            fireRibbonToggleButton.CommandParameter = fireRibbonToggleButton;
            fireRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyFire))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - fog
        var fogRibbonToggleButton = _controlManager?.GetMenuControl(typeof(FogRibbonToggleButton))?.Control as ToggleButton;
        if (fogRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnyFog.
            fogRibbonToggleButton.Command = PressButtonsCmd;
            fogRibbonToggleButton.CommandParameter = fogRibbonToggleButton;
            fogRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyFog))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - other
        var otherRibbonToggleButton = _controlManager?.GetMenuControl(typeof(OtherRibbonToggleButton))?.Control as ToggleButton;
        if (otherRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnyOther.
            otherRibbonToggleButton.Command = PressButtonsCmd;
            otherRibbonToggleButton.CommandParameter = otherRibbonToggleButton;
            otherRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyOther))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Přidej tlačítka BBOX - smog
        var smogRibbonToggleButton = _controlManager?.GetMenuControl(typeof(SmogRibbonToggleButton))?.Control as ToggleButton;
        if (smogRibbonToggleButton != null)
        {
            // Same wiring; visibility follows Model.AnySmog.
            smogRibbonToggleButton.Command = PressButtonsCmd;
            smogRibbonToggleButton.CommandParameter = smogRibbonToggleButton;
            smogRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnySmog))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        // Set up like the category buttons, but its visibility follows Model.AnyViewDanger.
        var viewDangerRibbonToggleButton = _controlManager?.GetMenuControl(typeof(ViewDangerRibbonToggleButton))?.Control as ToggleButton;
        if (viewDangerRibbonToggleButton != null)
        {
            viewDangerRibbonToggleButton.Command = PressButtonsCmd;
            viewDangerRibbonToggleButton.CommandParameter = viewDangerRibbonToggleButton;
            viewDangerRibbonToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.AnyViewDanger))
            {
                Source = Model,
                Mode = BindingMode.OneWay,
                Converter = new BooleanToVisibilityConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }
        
        // The text block shows only while Model.NoAlarms is true, in effect the opposite case to
        // the category buttons.
        var noAlarmsControl = _controlManager?.GetMenuControl(typeof(NoAlarmsControl))?.Control as TextBlock;
        noAlarmsControl?.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Model.NoAlarms))
        {
            Source = Model,
            Mode = BindingMode.OneWay,
            Converter = new BooleanToVisibilityConverter(),
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
        });
        
        
        // Tlačítko pro zobrazení výstrah na sekundární mapě
        var secodaryMapRibbonToggleButton = _controlManager?.GetMenuControl(typeof(SecodaryMapRibbonToggleButton))?.Control as ToggleButton;
        if(secodaryMapRibbonToggleButton!=null)
        {
            // Two-way binding writes the toggle state into Properties.IsSecondaryMap. SwitchMap
            // itself decides by Model.IsSecondaryMap.
            secodaryMapRibbonToggleButton.SetBinding(ToggleButton.IsCheckedProperty,new Binding(nameof(MeteoAlarmPluginProperties.IsSecondaryMap))
            {
                Source = Properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
            // SwitchMap moves both the data and the layer to the map that Model selects.
            secodaryMapRibbonToggleButton.Command = new RelayCommand(o=>
            {
                SwitchMap();
            },o=>
            {
                // The command is disabled without a secondary map, and the button is also
                // collapsed just below.
                return _secondaryMap != null;
            });
            if (_secondaryMap == null)
            {
                secodaryMapRibbonToggleButton.Visibility = Visibility.Collapsed;
            }
        }
        
        // Tlačítko pro zobrazení pouze platných výstrah
        var onlyActiveDangerRibbonToggleButton = _controlManager?.GetMenuControl(typeof(OnlyActiveDangerRibbonToggleButton))?.Control as ToggleButton;
        if (onlyActiveDangerRibbonToggleButton != null)
        {
            // Two-way binding with the PropertyChanged trigger stores the new check state in
            // Properties.
            onlyActiveDangerRibbonToggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(MeteoAlarmPluginProperties.IsOnlyActiveDanger))
            {
                Source = Properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
            // A ToggleButton flips IsChecked before it runs its command, so the binding has
            // already written the new value to Properties when RefreshMeteoAlarm reloads.
            onlyActiveDangerRibbonToggleButton.Command = new RelayCommand( o =>
            {
                RefreshMeteoAlarm();
            },null);
        }
        // Tlačítko pro zobrazení navíc i nulových výstrah
        var onlyDangerRibbonToggleButton = _controlManager?.GetMenuControl(typeof(OnlyDangerRibbonToggleButton))?.Control as ToggleButton;
        if (onlyDangerRibbonToggleButton != null)
        {
            // Same two-way pattern, writing the check state into Properties.IsOnlyDanger.
            onlyDangerRibbonToggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(MeteoAlarmPluginProperties.IsOnlyDanger))
            {
                Source = Properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
            // Only redraws from the data already loaded; no fetch is made when this toggle
            // changes.
            onlyDangerRibbonToggleButton.Command = new RelayCommand(o =>
            {
                MapVisualizer?.SetRenderer();
            }, null);
        }
    }
    

    public override void ContentRendered()
    {
    }

    private bool CheckPropertiesOk()
    {
        // Plain null check; the null! only satisfies the nullable analysis.
        if (Properties == null!)
            return false;

        // Every condition must hold. For example, RefreshTime 0 or an empty Url makes IsOk false,
        // which keeps the timer stopped and blocks most handlers.
        return Properties.RefreshTime > 0
               && !string.IsNullOrWhiteSpace(Properties.ConnectionString)
               && !string.IsNullOrWhiteSpace(Properties.Url)
               && !string.IsNullOrWhiteSpace(Properties.AttributeOrpID)
               && Properties.LayerID != null;

    }
    
    /// <summary>
    /// Moves the model data and the layer together, so they always end up on the same map.
    /// </summary>
    private void SwitchMap()
    {
        // Returns early, without moving anything, when settings are incomplete or the plugin is
        // disabled.
        if (!IsOk || !IsEnabled)
            return;

        // With the secondary-map setting on (and a secondary map present) the warnings go there.
        if (Model?.IsSecondaryMap == true && _secondaryMap != null)
        {
            // Model is moved before MapVisualizer, in the same order as the main-map branch below.
            Model.MoveToSecondaryMap();
            MapVisualizer?.MoveToSecondaryMap();
            return;
        }
        
        // Taken both when the secondary mode is off and when no secondary map exists.
        Model?.MoveToMainMap();
        MapVisualizer?.MoveToMainMap();
    }

    #region Tooltip

        
    private void MapMouseMove(MapPoint position)
    {
        // Any shown maptip is removed on every move, even when the layer is hidden, so a stale tip
        // never follows the cursor.
        Model?.RemoveMaptip();
        if (MapVisualizer == null || !MapVisualizer.IsMeteoAlarmLayerVisible)
            return;
            
        if (Model != null)
        {
            // Stores position and the size of the map holding the warnings on Model, to be read
            // when the throttled ShowMaptip runs.
            Model.LastMousePosition = position;
            // Size falls back to 0 when MapPlugin is null; the secondary map is used only when
            // both the mode is on and the map exists.
            Model.LastMapWidth = Model.IsSecondaryMap && _secondaryMap != null ? _secondaryMap.GetActualWidth() : MapPlugin?.MapView.ActualWidth ?? 0;
            Model.LastMapHeight = Model.IsSecondaryMap && _secondaryMap != null ? _secondaryMap.GetActualHeight() : MapPlugin?.MapView.ActualHeight ?? 0;
        }
            
        // Does nothing if the throttle timer was never created in OnImportsSatisfied.
        _throttleTimer?.Invoke();
            
    }
        
    #endregion
    

    #region MAP

        
        private ICommand? _pressButtonsCmd;
        /// <summary>
        /// Created lazily once and then shared by every category toggle button. It has no
        /// CanExecute, so PressButtons does its own checks.
        /// </summary>
        public ICommand PressButtonsCmd => _pressButtonsCmd ?? (_pressButtonsCmd = new RelayCommand(PressButtons, null));
        
    
        /// <summary>
        /// Assigned in OnImportsSatisfied with QueryThrottleTime and Model.ShowMaptip.
        /// </summary>
        private ThrottleTimer? _throttleTimer = null;
            
        #endregion

    #region EVENTS

        /// <summary>
        /// Runs after the common settings change. It stops the timer, applies the level colors, and
        /// then either reloads data, rebuilds the layer and restarts the timer, or removes the
        /// layer.
        /// </summary>
        private async void PropertiesOnCommonPropertiesUpdated()
        {
            if (Properties == null || MapVisualizer == null)
                return;
        
            // Stopped first so that no tick starts a second reload while this one awaits the data.
            _dispatcherTimer!.Stop();
            // Set colors
            Symbols.SetSymbolColors(Properties.NormalLevelColor.ToColor(), Properties.LowLevelColor.ToColor(), Properties.HighLevelColor.ToColor(), Properties.ExtremeLevelColor.ToColor());
        
            // Reload order: fetch the data, update the layer, place it on the right map, then set
            // the renderer that draws it.
            if (IsEnabled && IsOk)
            {
                if (Model != null)
                {
                    await Model.UpdateMeteoAlarmData();
                }
                MapVisualizer.UpdateMeteoAlarmLayer();
                SwitchMap();
                MapVisualizer.SetRenderer();
                // The interval is reset here because RefreshTime may have changed; e.g. going from
                // 5 to 10 makes ticks ten minutes apart.
                _dispatcherTimer.Interval = new TimeSpan(0, Properties.RefreshTime, 0);
                _dispatcherTimer.Start();
                // Layer visibility comes from the settings first, but the bookmark default below
                // can override it.
                MapVisualizer.IsMeteoAlarmLayerVisible = Properties.LayerVisible;


            }
            else
            {
                // In this branch the timer stays stopped until a later update passes both checks.
                MapVisualizer.RemoveMeteoAlarmLayer();
            }

            // Notifies the multi-bindings set up in InitializedControls, which otherwise would not
            // see the new IsOk and IsEnabled values.
            PropertyChanged.Raise(() => IsEnabled);
            PropertyChanged.Raise(() => IsOk);
        
            // When the bookmark holds a default visibility for this layer id, it overrides
            // Properties.LayerVisible and also sets the selected-overlay visibility.
            var isVisible = _mapBookmark?.GetVisibilityLayerFromDefault(MapVisualizer.MeteoAlarmsLayer?.Id);
            if (isVisible != null)
            {
                MapVisualizer.IsMeteoAlarmLayerVisible = isVisible.Value;
                MapVisualizer.IsSelectedOverlayVisible = isVisible.Value;
            }
            // Called on both branches, after the layer was updated or removed.
            MapPlugin?.RefreshExtent();
        }

        /// <summary>
        /// Stopping before the await and restarting afterwards measures each interval from the end
        /// of a reload, so ticks never overlap.
        /// </summary>
        private async void DispatcherTimerOnTick(object sender, EventArgs eventArgs)
        {
            _dispatcherTimer!.Stop();
            if (IsOk && IsEnabled)
            {
                if (Model != null)
                {
                    await Model.UpdateMeteoAlarmData();
                }
                MapVisualizer?.SetRenderer();
            }
            // The timer restarts even when the checks fail, so it keeps rechecking IsOk and
            // IsEnabled every interval.
            _dispatcherTimer.Start();
        }
        
        /// <summary>
        /// Runs on every main-map refresh, gated by IsOk alone, and repeats the same
        /// fetch-then-render sequence.
        /// </summary>
        private async void MapPluginOnMapRefresh(object sender, EventArgs eventArgs)
        {
            if (IsOk)
            {
                if (Model != null)
                {
                    await Model.UpdateMeteoAlarmData();
                }
                MapVisualizer?.SetRenderer();
            }
        }
        
        // Panel (tooltip)
        private void MapPlugin_OverlayMouseLeave(string id)
        {
            // The handlers below share one guard, then act only for the map that currently holds
            // the warnings.
            if (!IsOk || !IsEnabled || Model == null)
                return;
            
            // A leave on the main map clears the maptip only while the warnings are shown on the
            // main map.
            if(!Model.IsSecondaryMap)
                Model.RemoveMaptip();
        }
        
        private void MapPlugin_MapMouseMove(MapPoint position, MouseEventArgs e)
        {
            if (!IsOk || !IsEnabled || Model == null)
                return;
            
            // Main-map moves are ignored while the warnings are on the secondary map, so the two
            // maps never fight over the maptip.
            if (!Model.IsSecondaryMap)
                MapMouseMove(position);
        }
        
        private void SecondaryMapOnMapMouseMove(MapPoint position, MouseEventArgs e)
        {
            if (!IsOk || !IsEnabled || Model == null)
                return;
            
            // The mirror of the main-map handler: reacts only while the secondary mode is on.
            if (Model.IsSecondaryMap)
                MapMouseMove(position);
        }
        
        private void SecondaryMapOnMapMouseLeave(object sender, MouseEventArgs e)
        {
            if (!IsOk || !IsEnabled || Model == null)
                return;

            // Clears the maptip when the cursor leaves the secondary map in secondary mode.
            if (Model.IsSecondaryMap)
                Model.RemoveMaptip();
        }

        #endregion

        #region PUBLIC

        /// <summary>
        /// Raised through the Raise extension with a property expression, which names the property
        /// to bound controls.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Public entry point that runs the same fetch-then-render sequence as a timer tick,
        /// without touching the timer.
        /// </summary>
        public async void RefreshMeteoAlarm()
        {
            if (!IsOk || !IsEnabled)
                return;
            
            if (Model != null)
            {
                await Model.UpdateMeteoAlarmData();
            }
            MapVisualizer?.SetRenderer();
        }
        #endregion
        
        #region IMeteoAlarmPlugin

        /// <summary>
        /// Raised by MouseOnOrpInvoke with the id it receives.
        /// </summary>
        public event MouseOnOrpHandler? MouseOnOrpEvent;

        /// <summary>
        /// A null id raises nothing; otherwise subscribers receive the unwrapped int.
        /// </summary>
        public void MouseOnOrpInvoke(int? orpId)
        {
            if (orpId != null)
            {
                MouseOnOrpEvent?.Invoke(orpId.Value);
            }
        }

        #endregion
        
        /// <summary>
        /// Adds or removes a toggle button's ids in Model.SelectedMeteoAlarm and then redraws, so
        /// the map shows the chosen categories.
        /// </summary>
        private void PressButtons(object o)
        {
            if (!IsOk || !IsEnabled)
                return;

            var rtb = o as ToggleButton;
            // Buttons without a Tag are ignored. A Tag that is not an int[] makes the cast below
            // throw.
            if (rtb?.Tag == null)
                return;
            
            // Example: Tag {3, 4} checked adds 3 and 4; unchecked removes 3, then 4.
            var orpLevelIds = (int[])rtb.Tag;
            // A null IsChecked (the indeterminate state) changes no selection, but the redraw
            // below still runs.
            if (rtb.IsChecked != null)
            {
                if (rtb.IsChecked.Value)
                {
                    Model?.SelectedMeteoAlarm.AddRange(orpLevelIds);
                }
                else
                {
                    foreach (var orpLevelId in orpLevelIds)
                    {
                        Model?.SelectedMeteoAlarm.Remove(orpLevelId);
                    }
                }
            }
            
            // Redrawn after every press so the layer matches the updated selection.
            MapVisualizer?.SetRenderer();
            
        }
        
}

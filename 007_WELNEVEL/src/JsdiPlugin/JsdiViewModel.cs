/*
 * Drives downloading and display of traffic messages. OnImportsSatisfied resolves the
 * collaborators and creates and starts the reload timer. Initialized must run after it: it
 * subscribes to settings and map-refresh events, derives IsUseJsdi, binds the menu checkbox and
 * starts a first download. Each download clears the shared model collection, fetches JSON, keeps
 * only features valid right now, and asks MapVisualizer to rebuild the overlay. IsUseJsdi is the
 * single switch that starts or stops the timer and shows or hides the checkbox.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.JsdiPlugin;
using WELNEVEL.JsdiPlugin.DTOs;
using WELNEVEL.JsdiPlugin.MenuItems;
using WELNEVEL.JsdiPlugin.Model;

namespace JsdiPlugin;

/// <summary>
///     Component which binds the JSDI model to its graphical representation on the map.
/// </summary>
public class JsdiViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private readonly IServiceProvider _serviceProvider;

    private readonly Microsoft.Extensions.Logging.ILogger<JsdiPlugin> _logger;
    private readonly Microsoft.Extensions.Logging.ILogger<MapVisualizer> _mapVisualizerLogger;

    private IMapPlugin _mapPlugin;
    private JsdiPluginProperties _properties;
    private INotificationManager _notificationManager;
    private IControlManager _controlManager;
    private WebRequestHelper _webRequestHelper;
    private JsdiModel _jsdiModel;
    private MapVisualizer _mapVisualizer;
    /// <summary>
    /// A System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread.
    /// </summary>
    private Timer _reloadJsdinTimer;
    private bool _isUseJsdi;

    public bool IsUseJsdi
    {
        get => _isUseJsdi;
        set
        {
            _isUseJsdi = value;
            // Toggling the flag also toggles periodic reloading. The null-conditional covers a set
            // made before OnImportsSatisfied has created the timer.
            if (value == true)
            {
                _reloadJsdinTimer?.Start();
            }
            else
            {
                _reloadJsdinTimer?.Stop();
            }
            // Raising this keeps the checkbox Visibility binding in step with the flag.
            PropertyChanged.Raise(() => IsUseJsdi);
        } 
    }

    public JsdiViewModel(IServiceProvider serviceProvider, Microsoft.Extensions.Logging.ILogger<JsdiPlugin> logger, Microsoft.Extensions.Logging.ILogger<MapVisualizer> mapVisualizerLogger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        _mapVisualizerLogger = mapVisualizerLogger;

        _logger.LogInformation($"Assembly: {System.Reflection.Assembly.GetAssembly(GetType())}");
    } //ctor

    public void OnImportsSatisfied()
    {
        // GetService returns null for unregistered types. Later code checks only
        // _notificationManager for null before using it.
        _controlManager = _serviceProvider.GetService<IControlManager>();
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
        _properties = _serviceProvider.GetService<JsdiPluginProperties>();
        _jsdiModel = _serviceProvider.GetService<JsdiModel>();
        _webRequestHelper = _serviceProvider.GetService<WebRequestHelper>();
        _notificationManager = _serviceProvider.GetService<INotificationManager>();

        // The interval comes from minutes, for example 60 → 3,600,000 ms. System.Timers.Timer
        // rejects an interval of zero or less, so JsdiInterval must be at least 1.
        _reloadJsdinTimer = new Timer()
        {
            Interval = TimeSpan.FromMinutes(_properties.JsdiInterval).TotalMilliseconds
        };
        _reloadJsdinTimer.Elapsed += _reloadJsdinTimer_Tick;
        // The timer runs before Initialized has evaluated the settings; Initialized stops it
        // through IsUseJsdi when the feature is disabled.
        _reloadJsdinTimer.Start();
    } //OnImportsSatisfied

    public void Initialized()
    {
        _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated; //add event handler for when properties changed in Properties window 
        _mapPlugin.MapRefresh += MapPlugin_OnMapRefresh;

        // Use requires both a non-blank URL and the enable flag.
        if (string.IsNullOrWhiteSpace(_properties.JsdiURL) || !_properties.IsEnabled)
        {
            IsUseJsdi = false;
        }
        else
        {
            IsUseJsdi = true;
        }

        InitializeControls();

        if (IsUseJsdi == true)
        {
            // First load after start-up; no "downloaded" notification is shown.
            DownloadActualJsdi(false);
        }
    } //Initialized

    private void InitializeControls()
    {
        var showJsdiMenuControlRegistration = _controlManager.GetMenuControl(typeof(ShowJsdiCheckButton));
        var showJsdiCheckButton = showJsdiMenuControlRegistration.Control;
        // TwoWay: ticking the checkbox sets the overlay's IsVisible, and a change on the overlay
        // updates the tick.
        showJsdiCheckButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsVisible")
        {
            Mode = BindingMode.TwoWay,
            Source = _mapVisualizer.JsdiGraphicsLayer,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        });

        // BooleanToVisibilityConverter maps false to Collapsed, so the checkbox disappears while
        // the feature is off.
        showJsdiCheckButton.SetBinding(UIElement.VisibilityProperty, new Binding("IsUseJsdi")
        {
            Mode = BindingMode.TwoWay,
            Source = this,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            Converter = new BooleanToVisibilityConverter()
        });
    }


    /// <summary>
    /// Captured at construction, so it is the dispatcher of the constructing thread. Collection
    /// changes are marshalled to it because timer ticks arrive on pool threads.
    /// </summary>
    private readonly Dispatcher _currentDispatcher = Dispatcher.CurrentDispatcher;
    /// <summary>
    /// The method is async void: callers resume at its first await and never observe its completion
    /// or exceptions. Every call in this class passes false.
    /// </summary>
    private async void DownloadActualJsdi(bool displayNotificationWindow) // When  true, user will be notified the data have been downloaded
    {
        // Clearing happens before the fetch, so a failed download leaves the model empty rather
        // than stale.
        _currentDispatcher.Invoke(() => { _jsdiModel.HandledJsdi.Clear(); });

        _webRequestHelper = _serviceProvider.GetService<WebRequestHelper>();
        string response;
        
        // A null result means any request failure; the method returns early with the collection
        // already cleared.
        response = await _webRequestHelper.GetDataAsync(_properties.JsdiURL, _properties.ProxServerUrl);
        
        if (response == null)
        {
            return;
        }

        JsdiFeatureCollectionDTO jsdiFeatureCollectionDTO;
        try
        {
            jsdiFeatureCollectionDTO = JsonConvert.DeserializeObject<JsdiFeatureCollectionDTO>(response);
        }
        catch (Exception e)
        {
            jsdiFeatureCollectionDTO = null;
            // The notification manager is preferred; the message box is used only when that
            // service was not resolved.
            _logger.LogError(e.Message);
            if (_notificationManager != null)
            {
                _notificationManager.AddNotification("JSDI informace", "Nepodařilo se stáhnout informace z JSDI",
                    NotificationTypeEnum.Warning, _properties.JsdiTypeNotification);
            }
            else
            {
                RadWindowHelper.ShowErrorMB("JSDI informace", "Nepodařilo se stáhnout informace z JSDI");
            }
        }
        
        // This catches both a parse failure and a JSON body of null, which deserializes to null.
        if (jsdiFeatureCollectionDTO == null)
        {
            return;
        }

        int outdated = 0; //Pocet JSDI, ktere jiz nemusi byt aktualni
        
        foreach (JsdiFeatureDTO feature in jsdiFeatureCollectionDTO.features)
        {
            // Both bounds are inclusive. With start 08:00, end 18:00 and now 12:00, the feature is
            // added; at 19:00 it is counted as outdated. DateTime.Now is read separately for each
            // bound.
            if (feature.properties.msg_mtime_tsta <= DateTime.Now &&  feature.properties.msg_mtime_tsto >= DateTime.Now)
            {
                // Invoke blocks until the dispatcher has added the item, keeping additions in
                // input order.
                _currentDispatcher.Invoke(() => _jsdiModel.HandledJsdi.Add(feature));
            }
            else
            {
                outdated++;
            }
        }

        
        // The graphics are rebuilt only after the whole filtered set has been added.
        await _mapVisualizer.UpdateJsdiGraphicsAsync();

        if (displayNotificationWindow)
        {
            if (_notificationManager != null)
            {
                _notificationManager.AddNotification("JSDI informace", "Aktuální data JSDI stažena",
                    NotificationTypeEnum.Information, _properties.JsdiTypeNotification);
            }
            else
            {
                RadWindowHelper.ShowInfoMB("JSDI informace", "Aktuální data JSDI stažena");
            }
        }
    }

    /// <summary>
    /// Runs when the settings are saved. It wipes current data, re-derives IsUseJsdi (which starts
    /// or stops the timer), then reloads and applies the new interval.
    /// </summary>
    private void _properties_CommonPropertiesUpdated()
    {
        CleanJSDI();

        if ((string.IsNullOrWhiteSpace(_properties.JsdiURL) || !_properties.IsEnabled) )
        {
            IsUseJsdi = false;
        }
        else
        {
            IsUseJsdi = true;
        }

        if (IsUseJsdi == true)
        {
            DownloadActualJsdi(false);
            // Setting Interval on a running System.Timers.Timer restarts its countdown from now.
            _reloadJsdinTimer.Interval = TimeSpan.FromMinutes(_properties.JsdiInterval).TotalMilliseconds;
        }
        else
        {
            _reloadJsdinTimer.Stop();
        }
    }

    /// <summary>
    /// Stop followed by Start restarts the countdown. Because the download returns at its first
    /// await, the timer restarts before the fetch completes.
    /// </summary>
    private void _reloadJsdinTimer_Tick(object sender, EventArgs e)
    {
        _reloadJsdinTimer.Stop();
        DownloadActualJsdi(false);
        _reloadJsdinTimer.Start();
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void MapPlugin_OnMapRefresh(object sender, EventArgs eventArgs)
    {
        // A map refresh drops the overlay contents; the data is reloaded only while the feature is
        // on.
        CleanJSDI();

        if (IsUseJsdi == true)
        {
            DownloadActualJsdi(false);
        }
    }

    private void CleanJSDI()
    {
        // This clears on the calling thread, not through the dispatcher. The graphics update is
        // started but not awaited.
        _jsdiModel?.HandledJsdi.Clear();
        _mapVisualizer?.UpdateJsdiGraphicsAsync();
    }
}

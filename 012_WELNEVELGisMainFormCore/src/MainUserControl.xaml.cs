/*
 * Hosts the main map window: it wires application-wide services, settings windows, help controls
 * and network proxy settings into a ribbon-based user control. The constructor sets process-wide
 * HTTP settings, and the rest of the wiring waits for OnImportsSatisfied. That method resolves
 * services from the provider, subscribes to property, configuration and save events, and binds the
 * help controls. Later changes to general properties re-apply the ribbon state, global animation
 * and the proxy through LoadProxySettings. Most handlers use fields filled in OnImportsSatisfied,
 * so they assume it has already run; only the two settings handlers check for null first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Extensions.StringExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.SplashScreen;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Animation;
using WELNEVEL.GisMainFormCore.MenuItem.Help;
using WELNEVEL.GisMainFormCore.MenuItem.InfoGroup;
using WELNEVEL.GisMainFormCore.Windows;

namespace WELNEVEL.GisMainFormCore
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, IPartImportsSatisfiedNotification, INotifyPropertyChanged, IPluginWindow
    {
        #region Fields

        private readonly ILogger<MainUserControl> _logger;
        private readonly IServiceProvider _serviceProvider;
        private bool _helpActive;

        private IControlManager _controlManager;
        private ICommonPropertiesManager _propertiesManager;
        private ICommonPropertiesSaver _commonPropertiesSaver;
        private GeneralProperties _generalProperties;
        private IEnumerable<IPluginWindow> _pluginWindows;
        private IEnumerable<IMenuControl> _menuControls;
        private IShortcutManager _shortcutManager;
        private RadRibbonGroup _infoGroup;
        private AppVersion _appVersion;
        private AppProperties _appProperties;

        private string _propertiesTitle = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// The control is its own DataContext, set before InitializeComponent so XAML bindings
        /// resolve against this instance as soon as they are created. The ServicePointManager
        /// settings apply to the whole process, not just this control.
        /// </summary>
        public MainUserControl(ILogger<MainUserControl> logger, IServiceProvider serviceProvider)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
            DataContext = this;
            InitializeComponent();

            ServicePointManager.Expect100Continue = true;
            // SystemDefault lets the operating system choose the TLS version.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
            ServicePointManager.ServerCertificateValidationCallback += IsCertificateValid;
        }

        /// <summary>
        /// Certificate check added to the process-wide validation callback: a server certificate is
        /// accepted only when SslPolicyErrors reports no problem at all.
        /// </summary>
        private static bool IsCertificateValid(object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors policyErrors)
        {
            return policyErrors == SslPolicyErrors.None;
        }

        #endregion

        #region IPartImportsSatisfiedNotification

        /// <summary>
        /// Resolves every dependency, subscribes to their events, and then prepares the help
        /// controls, which need _controlManager and _shortcutManager. GetService returns null for
        /// an unregistered service, and the event subscriptions below then dereference those
        /// results.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _propertiesManager = _serviceProvider.GetService<ICommonPropertiesManager>();
            _commonPropertiesSaver = _serviceProvider.GetService<ICommonPropertiesSaver>();
            _generalProperties = _serviceProvider.GetService<GeneralProperties>();
            _appProperties = _serviceProvider.GetService<AppProperties>();
            _shortcutManager = _serviceProvider.GetService<IShortcutManager>();
            _pluginWindows = _serviceProvider.GetServices<IPluginWindow>();
            _menuControls = _serviceProvider.GetServices<IMenuControl>();
            _appVersion = _serviceProvider.GetService<AppVersion>();

            _generalProperties.CommonPropertiesUpdated += _generalProperties_CommonPropertiesUpdated;
            _propertiesManager.ConfigurationLoaded += _propertiesManager_ConfigurationLoaded;
            _appProperties.PrepareForSave += AppPropertiesOnPrepareForSave;
            _commonPropertiesSaver.PropertiesStateChanged += _commonPropertiesSaver_PropertiesStateChanged;

            // The info ribbon group is taken from the control manager's menu control; the cast
            // yields null if that control is not a RadRibbonGroup.
            _infoGroup = _controlManager.GetMenuControl(typeof(InfoRibbonGroup)).Control as RadRibbonGroup;
            InitializeExpander();
            VisibilityRibbonGroup(_infoGroup);
        }

        /// <summary>
        /// Runs before the application properties are saved, stamping them with the entry
        /// assembly's version and the local time of the save.
        /// </summary>
        private void AppPropertiesOnPrepareForSave(object sender, EventArgs e)
        {
            _appProperties.ApplicationVersion = Assembly.GetEntryAssembly()!.GetName().Version.ToString();
            _appProperties.LastSavedDateTime = DateTime.Now;
        }

        #endregion

        #region IPluginWindow

        public string Title => @"IZS Operátor";

        public string Description => @"";

        public DataTemplate? HeaderDataTemplate => null;

        public bool IsMap => true;

        /// <summary>
        /// Resolves to the runtime type name, so a subclass reports its own name rather than
        /// MainUserControl.
        /// </summary>
        public string Id => GetType().Name;

        #endregion

        #region Methods

        private void VisibilityRibbonGroup(UIElement ribbonGroup)
        {
        }


        /// <summary>
        /// Holds the proxy URL last read from the general properties; LoadProxySettings overwrites
        /// it on every call.
        /// </summary>
        public string ProxyUrl = string.Empty;

        public List<string> LayerIds =
        [
            "UserMapLayers",
            "EnoutagesLayer",
            "_heatMapLayer",
            "_heatMapDetailLayer",
            "_dVypDetailLayer",
            "_dObnDetailLayer",
            "_kartogramLayer",
            "MistoHeatMapLayer",
            "MistoGraphicsLayer",
            "MeteoAlarmsLayer",
            "ppl_layer",
            "PplRouteLayerId",
            "SelectedMeteoAlarmLayer",
            "IT4ILayers",
            "TimeInfoLayersGroup",
            "AreasGraphicsLayer",
            "RENGraphicsLayer",
            "InfoLayer",
            "PlannedRoutesGLD",
            "GPGraphicLayerId",
            "NoteMapGraphicsLayer",
            "SOSGraphicsLayer",
            "ForeignVehicles",
            "RouteGraphicsLayer",
            "RoutesToIncidentGraphicsLayerId",
            "_stelRoadLayer",
            "JsdiGraphicsLayer",
            "SpatialInfoResultsShapes",
            "CoordResults",
            "SpatialInfoResultsMarkers",
            "routeGraphicsLayerId",
            "RouteStopGraphicsLayer",
            "PoiLayer",
            "SAPGL",
            "TracePointsGraphicsLayer",
            "TracesLayer",
            "HistoryTrackLayer",
            "DirectionsGraphicsLayerGL",
            "CallerAmlGraphicsLayerId",
            "SelectedLinesGL",
            "HoveredLinesGL",
            "InfoLayer",
            "SireneLayer",
            "FireUnitLayer",
            "ZpvLayer",
            "VoxSireneLayer",
            "IkisObjektLayer",
            "SelectedIncidentsGraphicsLayer",
            "VehicleGraphicsLayer",
            "CasBoatLayer",
            "frLayer",
            "VehicleLayer",
            "IncidentLayer",
            "PreviewUdalostGL",
            "P4MTargetLayer",
            "DecorationsGL",
            "FeatureLayer"
        ];

        public List<string> LayerIdsOverviewMap =
        [
            "UserOverviewMapLayers",
            "RectangleGraphicsLayer",
            "TargetCircleGraphicsLayer",
            "IncidentGraphicsLayer"
        ];

        /// <summary>
        /// Applies proxy settings to WebRequest.DefaultWebProxy. With a URL, a new proxy is built
        /// from it; without one, only the bypass list of the existing default proxy is replaced. In
        /// both branches the semicolon-separated ProxySettings string is split, blank entries are
        /// dropped and duplicates removed, so "a;;b;a" becomes ["a", "b"].
        /// </summary>
        private void LoadProxySettings()
        {
            ProxyUrl = _generalProperties.ProxyUrl;
            if (!string.IsNullOrWhiteSpace(ProxyUrl))
            {
                var proxy = new WebProxy(ProxyUrl, _generalProperties.ProxyPort)
                {
                    Credentials = CredentialCache.DefaultCredentials
                };
                var bypassList = _generalProperties.ProxySettings?.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToArray();
                // With a URL set, the bypass list is assigned only when at least one entry
                // remains, so an empty or null ProxySettings leaves the new proxy's list empty.
                if (bypassList is { Length: > 0 })
                {
                    proxy.BypassList = bypassList;
                }
                proxy.BypassProxyOnLocal = true;
                proxy.UseDefaultCredentials = true;
                _logger.LogInformation($@"Set new webProxy url:{ProxyUrl} bypassList:{string.Join("-", proxy.BypassList)}");
                WebRequest.DefaultWebProxy = proxy;
            }
            else
            {
                // With no URL and no bypass list there is nothing to change, so the current
                // default proxy is left as it is.
                if (string.IsNullOrWhiteSpace(_generalProperties.ProxySettings))
                {
                    _logger.LogInformation("- empty bypass list");
                    return;
                }
                
                // The default proxy may be a wrapper rather than a WebProxy. In that case the
                // wrapper's non-public instance property named WebProxy is read by reflection. If
                // neither lookup yields a WebProxy, nothing is changed and only a log line is
                // written.
                var proxy = WebRequest.DefaultWebProxy as WebProxy ?? WebRequest.DefaultWebProxy.GetType().GetProperty("WebProxy", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(WebRequest.DefaultWebProxy, null) as WebProxy;

                if (proxy != null)
                {
                    var bypassList = _generalProperties.ProxySettings.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToArray();
                    proxy.BypassList = bypassList;
                    proxy.BypassProxyOnLocal = true;
                    proxy.UseDefaultCredentials = true;
                    _logger.LogInformation("Set webProxy bypassList " + string.Join("-", proxy.BypassList));
                }
                else
                {
                    _logger.LogInformation("WebProxy is null");
                }
            }
        }

        /// <summary>
        /// Opens the modal properties editor, titled with the latest state text from the saver.
        /// Closing it re-runs the ribbon group visibility step.
        /// </summary>
        private void Settings_OnClick(object sender, RoutedEventArgs e)
        {
            if (_commonPropertiesSaver == null || _propertiesManager == null) return;
            CommonPropertiesWindow window = new CommonPropertiesWindow(_propertiesManager, _commonPropertiesSaver, _propertiesTitle)
            {
                Owner = Window.GetWindow(this)
            };
            window.Closed += CommonPropWindowOnClosed;
            window.ShowDialog();
        }

        /// <summary>
        /// Same flow as Settings_OnClick, but opens the JSON variant of the properties editor.
        /// </summary>
        private void JsonSettings_OnClick(object sender, RoutedEventArgs e)
        {
            if (_commonPropertiesSaver == null || _propertiesManager == null) return;
            JsonCommonPropertiesWindow window = new JsonCommonPropertiesWindow(_propertiesManager, _commonPropertiesSaver, _propertiesTitle)
            {
                Owner = Window.GetWindow(this)
            };
            window.Closed += CommonPropWindowOnClosed;
            window.ShowDialog();
        }

        private void CommonPropWindowOnClosed(object sender, WindowClosedEventArgs windowClosedEventArgs)
        {
            VisibilityRibbonGroup(_infoGroup);
        }

        private void RibbonTitle_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The splash message is cleared first so the window shows no leftover startup text.
            SplashScreenMessageListener.Instance.Message = string.Empty;
            var appName = GisMainForm.GetAppName();
            // The image path placeholder is expanded by EvaluateEnvironmentVariables before the
            // Uri is built, and RelativeOrAbsolute accepts either kind of resulting path.
            SplashWindow win = new SplashWindow(
                new Uri("$(APPLICATION_DIRECTORY)/Images/splashScreen.png".EvaluateEnvironmentVariables(), UriKind.RelativeOrAbsolute),
                true)
            {
                Owner = Window.GetWindow(this),
                Version = _appVersion.Version,
                AppName = appName.MainText,
                MinorText = appName.MinorText
            };
            win.ShowDialog();
        }

        /// <summary>
        /// Keeps the last text reported by the saver so the next properties window opens with it as
        /// its title.
        /// </summary>
        private void _commonPropertiesSaver_PropertiesStateChanged(string text)
        {
            _propertiesTitle = text;
        }

        /// <summary>
        /// Re-applies user settings whenever the general properties change. A hidden ribbon means
        /// IsMinimized is true, the animation flag switches Telerik animations globally, and the
        /// proxy is rebuilt from the new values.
        /// </summary>
        private void _generalProperties_CommonPropertiesUpdated()
        {
            AppRibbon.IsMinimized = !_generalProperties.IsRibbonVisible;
            AnimationManager.IsGlobalAnimationEnabled = _generalProperties.IsAnimationEnabled;

            LoadProxySettings();
        }

        /// <summary>
        /// Aktualizace viditelnosti ribboneGroup po načtení konfigurace uživatele
        /// </summary>
        private void _propertiesManager_ConfigurationLoaded()
        {
            VisibilityRibbonGroup(_infoGroup);
        }

        #endregion

        /// <summary>
        /// Opens Explorer on Documents\&lt;app&gt;\logs, where &lt;app&gt; comes from the
        /// application type; Operator gives Documents\Operator\logs. An unmatched type maps to an
        /// empty segment, which Path.Combine skips, giving Documents\logs.
        /// </summary>
        private void OpenLogFolder_OnClick(object sender, RoutedEventArgs e)
        {
            var app = _controlManager.ApplicationType switch
            {
                ApplicationType.Admin => "IzsAdminNG",
                ApplicationType.Operator => "Operator",
                ApplicationType.MapViewer => "MapViewer",
                ApplicationType.HermesTrace => "HermesTrace",
                _ => ""
            };
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), app, "logs");
            Process.Start("explorer.exe", path);
        }

        private void LogLevel_OnClick(object sender, RoutedEventArgs e)
        {
            var win = new LogLevelsWindow()
            {
                Owner = this,
            };
            win.ShowDialog();
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Shared help state, bound two-way to both the help expander's visibility and the help
        /// toggle button. The setter raises PropertyChanged on every assignment, even when the
        /// value is the same.
        /// </summary>
        public bool HelpActive
        {
            get => _helpActive;
            set
            {
                _helpActive = value;
                PropertyChanged.Raise(() => HelpActive);
            }
        }

        /// <summary>
        /// Connects the help menu controls to HelpActive. The expander's close button sets it to
        /// false, which collapses the expander and unchecks the toggle button through their
        /// bindings. The shortcut list view is shown in the expander's grid.
        /// </summary>
        private void InitializeExpander()
        {
            // For the expander the menu control itself is cast to HelpExpander, while the other
            // two lookups inspect its Control property.
            if (_controlManager.GetMenuControl(typeof(HelpExpander)) is HelpExpander helpExpander)
            {
                helpExpander.CloseButton.Command = new RelayCommand(p => { HelpActive = false; });
                // BooleanToVisibilityConverter maps true to Visible and false to Collapsed.
                helpExpander.Control.SetBinding(VisibilityProperty, new Binding(nameof(HelpActive)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new System.Windows.Controls.BooleanToVisibilityConverter() });
                helpExpander.HelpGridView.ItemsSource = _shortcutManager.ShortcutHelpViewSource.View;
            }
            if (_controlManager.GetMenuControl(typeof(ShowHelpRibonButton)).Control is { } showHelpButton)
            {
                showHelpButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(HelpActive)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
            }

            if (_controlManager.GetMenuControl(typeof(OpenDocsRibonButton)).Control is RadRibbonButton openHelpBtn)
            {
                // The documentation button is hidden unless the application is Admin or Operator,
                // but its command is assigned in every case.
                if (_controlManager.ApplicationType != ApplicationType.Admin && _controlManager.ApplicationType != ApplicationType.Operator)
                {
                    openHelpBtn.Visibility = Visibility.Collapsed;
                }
                openHelpBtn.Command = new RelayCommand((o) => OpenDocs());
            }
        }

        /// <summary>
        /// Opens the manual for Admin or Operator through the shell's default handler;
        /// UseShellExecute is required for a URL to be opened that way. Any other application type
        /// does nothing.
        /// </summary>
        private void OpenDocs()
        {
            switch (_controlManager.ApplicationType)
            {
                case ApplicationType.Admin:
                {
                    new Process() { StartInfo = new ProcessStartInfo("https://docs.example/admin-manual"){UseShellExecute = true} }.Start();
                    break;
                }
                case ApplicationType.Operator:
                {
                    new Process() { StartInfo = new ProcessStartInfo("https://docs.example/operator-manual") { UseShellExecute = true } }.Start();
                    break;
                }
            }
        }

        public void LayoutUpdated(object sender, EventArgs e)
        {
        }

        public void Close()
        {
        }

        public const string LayoutVersion = "5";
    }
}

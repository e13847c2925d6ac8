/*
 * Hosts the location-search plugin. OnImportsSatisfied resolves services, properties and view
 * models from the DI container and registers keyboard shortcuts. Initialized then builds the
 * search tabs, registers the ribbon expander and wires ribbon buttons, list boxes and bindings
 * back onto this object. The tab-selection setters switch map layer visibility and save or restore
 * the address result list. Each CommonPropertiesUpdated raise recreates locators and query tasks
 * for the configured address sources and reverse geocodes. The public API forwards lookups to the
 * view models, manages which reverse geocodes are used, builds map tooltips and raises
 * find-address events; OnImportsSatisfied must run before Initialized, because Initialized
 * dereferences what it resolves.
 */
#nullable enable
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Models;
using WELNEVEL.SpatialInfoPlugin.Graphics;
using WELNEVEL.SpatialInfoPlugin.Graphics.FindAddressControls;
using WELNEVEL.SpatialInfoPlugin.MenuItems.ReverseGeocode;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.SpatialInfoPlugin.ViewModels;
using Telerik.Windows.Controls;
using BooleanToVisibilityConverter = Telerik.Windows.Controls.BooleanToVisibilityConverter;

namespace WELNEVEL.SpatialInfoPlugin
{
    /// <summary>
    /// Also implements ISpatial. Once Initialized has run, other code can reach this instance
    /// through SpatialInfoProxy.SpatialInfoStaticInstace.
    /// </summary>
    public class SpatialInfoPlugin : SinglePlugin, INotifyPropertyChanged, ISpatial
    {
        #region constants
        private const int DefaultSpatialReference = 102067;
        #endregion

        #region private variables

        /// <summary>
        /// Used for the debug traces of the API methods and for logging exceptions that those
        /// methods turn into null results.
        /// </summary>
        private readonly ILogger<SpatialInfoPlugin> _logger;
        /// <summary>
        /// The only source of dependencies. Nothing is resolved in the constructor; every service
        /// and view model is fetched from here in OnImportsSatisfied.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private IMapPlugin? _mapPlugin;
        private INotificationManager? _notificationManager;
        private SpatialInfoPluginProperties? _properties;
        private IInfoLayers? _infoLayers;
        /// <summary>
        /// Stays null when no IRouting service is registered. In that case RouteViewModel and the
        /// route tab are never created.
        /// </summary>
        private IRouting? _routing;
        /// <summary>
        /// Captures the dispatcher of the thread that constructs the plugin. The Ctrl+F shortcut
        /// queues its focus change on it.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        /// <summary>
        /// Static, so it is shared by every instance. It reads 0 until OnImportsSatisfied sets it
        /// to TokenExpirationTimeDefault.
        /// </summary>
        public static int TokenExpirationTime { get; private set; }
        private const int TokenExpirationTimeDefault = 50;//s
        private IShortcutManager? _shortcutManager;
        //ovladani layoutu
        private IControlManager? _controlManager;
        private IDirectionInfo? _directionInfo;
        private MapVisualizer? _mapVisualizer;
        #endregion

        #region public variables

        /// <summary>
        /// Resolved in OnImportsSatisfied. Most UI handlers and API methods dereference it with the
        /// null-forgiving operator, so it must be registered in the container.
        /// </summary>
        public FindAddressViewModel? FindAddressViewModel { get; set; }

        public ReverseGeocodeViewModel? ReverseGeocodeViewModel { get; set; }

        public FindCoordsViewModel? FindCoordsViewModel { get; set; }

        public SpatialInfoPluginProperties? Properties => _properties;

        public override string Title
        {
            get { return "Informace o poloze"; }
        }
        
        private FindAddressControl? _findAddressControl;

        private ReverseGeocodeListBoxControl? _reverseGeocodeListBoxControl;
        private ReverseGeocodeListBoxControl? _minimalizedReverseGeocodeListBoxControl;

        private CollectionViewSource? _reverseGeocodeView;

        /// <summary>
        /// The setter raises PropertyChanged so that bindings on this object, whose DataContext is
        /// the plugin, pick up a replaced view.
        /// </summary>
        public CollectionViewSource? ReverseGeocodeView
        {
            get { return _reverseGeocodeView; }
            set
            {
                _reverseGeocodeView = value;
                PropertyChanged.Raise(() => ReverseGeocodeView);
            }
        }

        /// <summary>
        /// Created at the end of Initialized. Its callback reads _searchText when it runs rather
        /// than when Invoke is called, so it searches whatever text DoFindAddresses stored last.
        /// </summary>
        private ThrottleTimer? _findAddressThrottleTimer;
        private string? _searchText;

        /// <summary>
        /// The ribbon toggle of the registered expander. The Ctrl+F shortcut,
        /// PropertiesOnCommonPropertiesUpdated and the coordinates ribbon button all set its
        /// IsChecked.
        /// </summary>
        private RadRibbonToggleButton? _searchButton;
        public RadExpander? SpatialInfoExpander { get; set; }

        /// <summary>
        /// Holds copies of context menu items for map feature markers, filled by
        /// RegisterContextMenuToSpatialInfoResults. It is created in OnImportsSatisfied, so
        /// registering items earlier fails.
        /// </summary>
        public ObservableCollection<RadMenuItem> FeatureMarkerSymbolMenuItems { get; set; }
        #region tabs
        private FindAddressTab? _findAddressTab;

        private FindCoordsTab? _findCoordsTab;

        private RouteTab? _routeTab;

        private SettingsTab? _settingTab;

        private HelpTab? _helpTab;

        public FindCoordsTab? FindCoordsTab => _findCoordsTab;

        public FindAddressTab? FindAddressTab => _findAddressTab;
        #endregion
        #region view

        private bool _isAddressTabSelected;
        private bool _isRouteTabSelected;

        /// <summary>
        /// Holds the address results and total count saved when the address tab is deselected. The
        /// list is created in Initialized; before that the ?. calls skip the backup.
        /// </summary>
        private List<FindAddressResult>? _findAddressBackup;
        private int _totalCountBackup;

        public RouteViewModel? RouteViewModel { get; set; }

        /// <summary>
        /// Bound two-way to the address tab item's IsSelected in InitializeTabs, so switching tabs
        /// in the UI runs this setter.
        /// </summary>
        public bool IsAddressTabSelected
        {
            get { return _isAddressTabSelected; }
            set
            {
                _isAddressTabSelected = value;
                // Pending address tasks are cancelled on both selection and deselection, before
                // any list is touched.
                FindAddressViewModel?.CancelAddessTasks();
                if (value)
                {
                    _mapVisualizer!.SetLayerVisibility(true);
                    if (FindAddressViewModel != null)
                    {
                        // When a reload is required, SearchText is reassigned from
                        // SearchTextAddress instead of restoring the backup.
                        if (FindAddressViewModel.IsMustReload)
                        {
                            FindAddressViewModel.SearchText = FindAddressViewModel.SearchTextAddress;
                        }
                        else
                        {
                            //znovunačtení dat z backup
                            FindAddressViewModel.FindAddressResults.Clear();
                            // Restores in this order: clear the list, add the backed-up items,
                            // refresh the view, then put back TotalCount. For example, 5 shown
                            // results with TotalCount 120 come back as 5 items with TotalCount
                            // 120.
                            _findAddressBackup?.ForEach(result => FindAddressViewModel.FindAddressResults.Add(result));
                            FindAddressViewModel.RefreshResultView();
                            FindAddressViewModel.TotalCount = _totalCountBackup;
                        }
                    }
                    // The coordinates layer is hidden here and shown only by the coordinates tab
                    // setter.
                    _mapVisualizer.CoordsGraphicsLayer.IsVisible = false;

                   // Sets both logical focus within the main window and keyboard focus, so typing
                   // goes straight into the search box.
                   if (Application.Current?.MainWindow != null)
                    {
                        FocusManager.SetFocusedElement(Application.Current.MainWindow, _findAddressTab!.SearchWatermarkTextBox);
                        Keyboard.Focus(_findAddressTab!.SearchWatermarkTextBox);
                    }
                }
                else
                {
                    // The backup is cleared before it is filled, so it only ever holds the results
                    // from the last time the tab was left. The live list is emptied after being
                    // copied.
                    _findAddressBackup?.Clear();
                    //backup
                    FindAddressViewModel?.FindAddressResults.ForEach(result => _findAddressBackup?.Add(result));
                    FindAddressViewModel?.FindAddressResults.Clear();
                    _totalCountBackup = FindAddressViewModel?.TotalCount ?? 0;
                }
                PropertyChanged.Raise(() => IsAddressTabSelected);
            }
        }

        public bool IsRouteTabSelected
        {
            get { return _isRouteTabSelected; }
            set
            {
                // RouteViewModel.IsActiveTab mirrors this flag. UseCoordToSearch reads it to
                // decide whether to clear current results.
                _isRouteTabSelected = value;
                if (RouteViewModel != null)
                {
                    RouteViewModel.IsActiveTab = value;
                }

                PropertyChanged.Raise(() => IsRouteTabSelected);
                // While IsAddressTabSelected is still true, the layer, result and focus changes
                // below are skipped. Only IsActiveTab and the change notification have been
                // applied at that point.
                if (IsAddressTabSelected)
                {
                    return;
                }
                if (value)
                {
                    _mapVisualizer!.SetLayerVisibility(true);
                    // Unlike the address tab, entering the route tab clears the address results
                    // without taking a backup.
                    FindAddressViewModel?.FindAddressResults.Clear();
                    _mapVisualizer.CoordsGraphicsLayer.IsVisible = false;
                    _routeTab?.FromTextBox.Focus();

                }
            }
        }


        private bool _isFindCoordsTabSelected;

        public bool IsFindCoordsTabSelected
        {
            get { return _isFindCoordsTabSelected; }
            set
            {
                _isFindCoordsTabSelected = value;
                // Only selection acts here. Deselecting leaves the coordinates layer visible until
                // the address or route setter hides it.
                if (value)
                {
                    _mapVisualizer!.CoordsGraphicsLayer.IsVisible = true;
                    _findCoordsTab!.CoordsMaskedTextInput.Focus();
                }

                PropertyChanged.Raise(() => IsFindCoordsTabSelected);
            }
        }


        #endregion
        #endregion
        
        /// <summary>
        /// Only stores the logger and container and logs the assembly identity. Dependencies are
        /// resolved later in OnImportsSatisfied.
        /// </summary>
        public SpatialInfoPlugin(ILogger<SpatialInfoPlugin> logger, IServiceProvider serviceProvider)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
            _logger.LogInformation("Assembly: " + Assembly.GetAssembly(GetType())?.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            //zatím nic nezavíráme
        }

        /// <summary>
        /// metoda vola po instanci pluginu
        /// </summary>
        public override async void OnImportsSatisfied()
        {
            // GetService returns null for unregistered types. _properties, _shortcutManager and
            // the view models are dereferenced with the null-forgiving operator, so they must be
            // registered.
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _infoLayers = _serviceProvider.GetService<IInfoLayers>();
            _routing = _serviceProvider.GetService<IRouting>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _properties = _serviceProvider.GetService<SpatialInfoPluginProperties>();
            _shortcutManager = _serviceProvider.GetService<IShortcutManager>();
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _directionInfo = _serviceProvider.GetService<IDirectionInfo>();
            FindAddressViewModel = _serviceProvider.GetService<FindAddressViewModel>();
            ReverseGeocodeViewModel = _serviceProvider.GetService<ReverseGeocodeViewModel>();
            FindCoordsViewModel = _serviceProvider.GetService<FindCoordsViewModel>();
            // The field is declared further down the class. Initialized subscribes to its
            // ControlStateChanged event.
            _expanderControler = _serviceProvider.GetService<IExpanderManager>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();

            TokenExpirationTime = TokenExpirationTimeDefault;
            // FeatureMarkerSymbolMenuItems must exist before
            // RegisterContextMenuToSpatialInfoResults is called. A coordinates entry with IsCoords
            // set is then appended to FindAddresses, and _properties_CommonPropertiesUpdated
            // re-adds one whenever none remains.
            FeatureMarkerSymbolMenuItems = new ObservableCollection<RadMenuItem>();
            //nedohledané souřadnice
            _properties!.FindAddresses.Add(new FindAddress
            {
                Color = Colors.DodgerBlue,
                DisplayName = "Souřadnice",
                IsCoords = true
            });
            //kolekce vyhledaných na mapě
            ResultFoundAddresses = new ObservableCollection<AddressCandidate>();
            
            // Ctrl+F toggles the search button and, when it ends up checked, moves focus to the
            // search box. _searchButton exists only after InitializeControls, so the shortcut
            // relies on Initialized having run.
            _shortcutManager!.RegisterShortcut(Key.F, ModifierKeys.Control, () =>
            {                
                // A null IsChecked stays null; true becomes false and false becomes true.
                _searchButton!.IsChecked = _searchButton.IsChecked == null ? (bool?)null : !_searchButton.IsChecked;
                if (_searchButton.IsChecked == true)
                    if (Application.Current?.MainWindow != null)
                    {
                        // Focus is queued at Input priority rather than set directly, so it runs
                        // after the current handler has returned.
                        _dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
                        {                            
                            FocusManager.SetFocusedElement(Application.Current.MainWindow, _findAddressTab!.SearchWatermarkTextBox);
                           Keyboard.Focus(_findAddressTab!.SearchWatermarkTextBox);
                        }));
                    }
            }, "Vyhledávání", 2);

            // Ctrl+NumPad7 does nothing with an empty result list; otherwise it zooms to the point
            // features.
            _shortcutManager.RegisterShortcut(Key.NumPad7, ModifierKeys.Control, () =>
            {
                if (!(FindAddressViewModel!.FindAddressResults.Count > 0)) return;

                _mapVisualizer!.ZoomToPointFeatures();
            }, "Výřez na výsledky hledání", 17);

            // This handler is subscribed first. Initialized adds
            // _properties_CommonPropertiesUpdated later, so on each raise both run in subscription
            // order.
            _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
        }

        /// <summary>
        /// With IsEnabledAfterStart set, checks the search button and shows the layers. It
        /// dereferences _searchButton, so a raise before InitializeControls would throw when the
        /// flag is true.
        /// </summary>
        private void PropertiesOnCommonPropertiesUpdated()
        {
            if (_properties?.IsEnabledAfterStart ?? false)
            {
                _searchButton!.IsChecked = true;
                _mapVisualizer!.SetLayerVisibility(true);
            }
        }

        /// <summary>
        /// metoda volana v,m inicializaci okna
        /// </summary>
        public override void Initialized()
        {
            // Publishes this instance through the static proxy before any UI is built.
            SpatialInfoProxy.SpatialInfoStaticInstace = this;
            _findAddressBackup = new List<FindAddressResult>();
           
            // RouteViewModel, and through it the route tab, exists only when an IRouting service
            // was resolved.
            if (_routing != null)
            {
                RouteViewModel = new RouteViewModel(FindAddressViewModel!, FindCoordsViewModel!, _routing, _properties!);
            }
            FindAddressViewModel!.MapVisualizer = _mapVisualizer;
            // Second subscriber to the same event. It reconfigures locators, reverse geocodes and
            // sizes on every properties update.
            _properties!.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;

            // Wraps ReverseGeocodes in a view whose filter, ReverseGeocodeViewOnFilter, decides
            // which entries appear in the list boxes.
            ReverseGeocodeView = new CollectionViewSource {Source = _properties.ReverseGeocodes};
            ReverseGeocodeView.Filter += ReverseGeocodeViewOnFilter;
           
            // The control and tab contents are created before InitializeTabs, which adds tab items
            // into _findAddressControl's tab control.
            _findAddressControl = new FindAddressControl(FindAddressViewModel!);
            _findAddressTab = new FindAddressTab(FindAddressViewModel!);
            // The coordinate type combo box lists every CoordType value.
            _findCoordsTab = new FindCoordsTab(FindCoordsViewModel!)
            {
                CoordTypeComboBox =
                {
                    ItemsSource = Enum.GetValues(typeof(CoordType)).Cast<CoordType>()
                }
            };
            if (RouteViewModel != null)
            {
                _routeTab = new RouteTab(RouteViewModel);
            }
            _settingTab = new SettingsTab(FindAddressViewModel!);
            _helpTab = new HelpTab(FindAddressViewModel!);
            //zalozky
            InitializeTabs();
            //budovani frame hledani
            InitializeControls();

            // Size and window-mode handling react to expander state changes from here on.
            _expanderControler!.ControlStateChanged += ExpanderControlerOnControlStateChanged;
            // The interval comes from FindAddressInterval. Each fire calls DoFindAddresses on the
            // view model with the last stored text.
            _findAddressThrottleTimer = new ThrottleTimer(_properties.FindAddressInterval, () => FindAddressViewModel?.DoFindAddresses(_searchText!));
        }

        public override void ContentRendered()
        {
        }

        /// <summary>
        /// Builds the tab items in display order: address, coordinates, route (only when _routeTab
        /// exists), settings and help. Each item uses an icon header.
        /// </summary>
        private void InitializeTabs()
        {
            //sekvenční hledání
            //založka sekvenčního hledání
            var findContent = new StackPanel { Orientation = Orientation.Horizontal };
            var findImage = new Image { Source = new BitmapImage(new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/search16.png", UriKind.Relative)), Height = 15, Width = 15 };
            findContent.Children.Add(findImage);
            var findAddressTabItem = new RadTabItem { Header = findContent, Content = _findAddressTab, HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
            // A two-way binding with the PropertyChanged trigger, so selecting the tab runs the
            // IsAddressTabSelected setter and setting the property selects the tab.
            findAddressTabItem.SetBinding(RadTabItem.IsSelectedProperty, new Binding("IsAddressTabSelected") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            _findAddressControl!.FindAddressTabControl.Items.Add(findAddressTabItem);

            //založka hledání souřadnic
            var coordContent = new StackPanel { Orientation = Orientation.Horizontal };
            var coordImage = new Image { Source = new BitmapImage(new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/coords16.png", UriKind.Relative)), Height = 15, Width = 15 };
            coordContent.Children.Add(coordImage);
            var coordTabItem = new RadTabItem { Header = coordContent, Content = _findCoordsTab };
            coordTabItem.SetBinding(RadTabItem.IsSelectedProperty, new Binding("IsFindCoordsTabSelected") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // The coordinates tab is visible only while IsEnabledFindCoords is true.
            coordTabItem.SetBinding(UIElement.VisibilityProperty, new Binding("IsEnabledFindCoords") { Source = _properties, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });

            _findAddressControl.FindAddressTabControl.Items.Add(coordTabItem);

            //zalozka trasa
            //založka routování
            var routeContent = new StackPanel { Orientation = Orientation.Horizontal };
            var routeImage = new Image { Source = new BitmapImage(new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/routing16.png", UriKind.Relative)), Height = 15, Width = 15 };
            routeContent.Children.Add(routeImage);
            if (_routeTab != null)
            {
                var routeTabItem = new RadTabItem { Header = routeContent, Content = _routeTab, Visibility = _routing == null ? Visibility.Collapsed : Visibility.Visible };
                routeTabItem.SetBinding(RadTabItem.IsSelectedProperty, new Binding("IsRouteTabSelected") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                _findAddressControl.FindAddressTabControl.Items.Add(routeTabItem);
            }


            //založka nastavení
            var settingsContent = new StackPanel { Orientation = Orientation.Horizontal };
            var settingsImage = new Image() { Source = new BitmapImage(new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/settings16.png", UriKind.Relative)), Height = 15, Width = 15 };
            settingsContent.Children.Add(settingsImage);
            var settingTabItem = new RadTabItem { Header = settingsContent, Content = _settingTab };
            // The settings tab follows IsEnabledFindSetting.
            settingTabItem.SetBinding(UIElement.VisibilityProperty, new Binding("IsEnabledFindSetting") { Source = _properties, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });

            _findAddressControl.FindAddressTabControl.Items.Add(settingTabItem);

            //založka o SFH
            var infoContent = new StackPanel { Orientation = Orientation.Horizontal };
            var infoImage = new Image { Source = new BitmapImage(new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/question16.png", UriKind.Relative)), Height = 15, Width = 15 };
            infoContent.Children.Add(infoImage);
            var helpTabItem = new RadTabItem { Header = infoContent, Content = _helpTab };
            // The help tab's visibility comes from the view model's IsUseNis, not from the plugin
            // properties.
            helpTabItem.SetBinding(UIElement.VisibilityProperty, new Binding("IsUseNis") { Source = FindAddressViewModel, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });
            _findAddressControl.FindAddressTabControl.Items.Add(helpTabItem);

        }

        /// <summary>
        /// inicializace dostupných ovládacích prvků
        /// </summary>
        private void InitializeControls()
        {
            // The as cast yields null if the menu control is not a RadExpander; the binding below
            // is then skipped.
            SpatialInfoExpander = _controlManager!.GetMenuControl(typeof(SpatialInfoPanelExpander)).Control as RadExpander;
            SpatialInfoExpander?.SetBinding(UIElement.VisibilityProperty, new Binding("IsShowLocationInfo") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });

            // Registers _findAddressControl as an expander in the given ribbon group. Its Id is
            // kept so ExpanderControlerOnControlStateChanged reacts only to this expander.
            var expander = _expanderControler!.RegisterExpander(_findAddressControl, "Hledat", new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/binoculars32.png", UriKind.Relative).ToString(), "HomeRibbonTab/InfoRibbonGroup", 1, 600, 600);
            _expanderId = expander.Id;
            //expander in ribbon
            _searchButton = (RadRibbonToggleButton)expander.ToggleButton;
            // The expander's busy indicator follows FindAddressViewModel.IsBusy.
            expander.BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, new Binding("IsBusy") { Source = FindAddressViewModel });

            _searchButton.ToolTip = "Vyhledávání GIS";

            // Checking the search button shows the search layers, and unchecking hides them.
            _searchButton.Checked += (sender, args) =>
            {
                _mapVisualizer!.SetLayerVisibility(true);
            };
            _searchButton.Unchecked += (sender, args) =>
            {
                _mapVisualizer!.SetLayerVisibility(false);
            };
            _searchButton.SetBinding(UIElement.VisibilityProperty, new Binding("IsEnableFindAddress") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });
            //zoom na výsledky
            if (_controlManager.GetMenuControl(typeof(MenuItems.ZoomToRibbonGroup.ZoomToResultButton)).Control is RadRibbonButton zoomToResultButton)
            {
                // The command can run only when there is at least one result and the point layer
                // is visible.
                zoomToResultButton.Command = new RelayCommand(o =>
                {
                    _mapVisualizer!.ZoomToPointFeatures();
                }, o => FindAddressViewModel!.FindAddressResults.Any() && _mapVisualizer!.PointGraphicsLayer.IsVisible);

            }
            //ReverseGeocode - zobrazení výsledků
            if (_controlManager.GetMenuControl(typeof(ReverseGeocodeStackPanel)).Control is StackPanel reverseGeocodeStackPanel)
            {                
                // Both the full and the minimized list box use this plugin as DataContext and
                // share one selection handler.
                _reverseGeocodeListBoxControl = new ReverseGeocodeListBoxControl { DataContext = this };
                _reverseGeocodeListBoxControl.ReverseGeocodeListBox.SelectionChanged += ReverseGeocodeListBoxOnSelectionChanged;
                reverseGeocodeStackPanel.Children.Add(_reverseGeocodeListBoxControl);
            }

            if (_controlManager.GetMenuControl(typeof(MinimalizedReverseGeocodeStackPanel)).Control is StackPanel minimalizedReverseGeocodeStackPanel)
            {
                _minimalizedReverseGeocodeListBoxControl = new ReverseGeocodeListBoxControl { DataContext = this };
                _minimalizedReverseGeocodeListBoxControl.ReverseGeocodeListBox.SelectionChanged += ReverseGeocodeListBoxOnSelectionChanged;
                minimalizedReverseGeocodeStackPanel.Children.Add(_minimalizedReverseGeocodeListBoxControl);
            }


            if (_controlManager.GetMenuControl(typeof(MenuItems.SpatianInfoActionsRibbonGroup.CoordsSearchVisibleRibbonButton)).Control is RadRibbonButton coordsSearchVisibleRibbonButton)
            {
                // Checks the search button, selects the coordinates tab and focuses the coordinate
                // input. Selecting the tab runs its setter, which shows the coordinates layer.
                coordsSearchVisibleRibbonButton.Command = new RelayCommand(_ =>
                {
                    _searchButton.IsChecked = true;
                    IsFindCoordsTabSelected = true;
                    _findCoordsTab!.CoordsMaskedTextInput.Focus();
                });
                coordsSearchVisibleRibbonButton.SetBinding(UIElement.VisibilityProperty, new Binding("IsShowFindCoordsButton") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });
            }
        }

        private ICommand? _minimalizeExpanderCmd;
        /// <summary>
        /// Created lazily on first access and cached. Both commands only flip the map plugin's
        /// IsMinimalizeLeftExpander flag.
        /// </summary>
        public ICommand? MinimalizeExpanderCmd => _minimalizeExpanderCmd ?? (_minimalizeExpanderCmd = new RelayCommand(p => 
        {            
            _mapPlugin!.IsMinimalizeLeftExpander = true;
        }, null));

        private ICommand? _maximalizeExpanderCmd;
        public ICommand? MaximalizeExpanderCmd => _maximalizeExpanderCmd ?? (_maximalizeExpanderCmd = new RelayCommand(p => 
        {
            _mapPlugin!.IsMinimalizeLeftExpander = false;
        }, null));

        #region private methods
        /// <summary>
        /// In window mode the control may grow to 3000 wide with grids up to 2000 high. Otherwise
        /// the control's MaxWidth ends at 400 and the grids at 400. MinWidth takes MaxWidthGridView
        /// when that is positive; for example, 350 gives MinWidth 350 and MaxWidth 400.
        /// </summary>
        private void SetUserControlSize(bool isWindow = false)
        {
            if (isWindow)
            {
                _findAddressControl!.MaxWidth = 3000;
                _findAddressTab!.SimpleResultsGridView.MaxHeight = 2000;
                _findAddressTab.TableResultsGridView.MaxHeight = 2000;
                if (_routeTab != null)
                {
                    _routeTab.SimpleResultsGridView.MaxHeight = 2000;
                    _routeTab.TableResultsGridView.MaxHeight = 2000;
                }
            }
            else
            {
                if (_properties!.MaxWidthGridView > 0)
                {
                    _findAddressControl!.MaxWidth = _properties.MaxWidthGridView;
                    _findAddressControl.MinWidth = _properties.MaxWidthGridView;
                }
                _findAddressControl!.MaxWidth = 400;
                _findAddressTab!.SimpleResultsGridView.MaxHeight = 400;
                _findAddressTab.TableResultsGridView.MaxHeight = 400;
                if (_routeTab != null)
                {
                    _routeTab.SimpleResultsGridView.MaxHeight = 400;
                    _routeTab.TableResultsGridView.MaxHeight = 400;
                }
            }
        }

        /// <summary>
        /// Clears the selection as soon as it changes, so no item stays selected. Setting null
        /// raises SelectionChanged again, which simply sets null once more.
        /// </summary>
        private void ReverseGeocodeListBoxOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            if (sender is RadListBox lb)
            {
                lb.SelectedItem = null;
            }        
        }

        /// <summary>
        /// Runs on every properties update and rebuilds address locators and query tasks, reverse
        /// geocode locators and texts, list views and sizes. The async lambdas are not awaited by
        /// this method, so the steps after them do not wait for the locators.
        /// </summary>
        private void _properties_CommonPropertiesUpdated()
        {
            #region find address FindAddresses
            //nastavení lokátorů
            _properties!.FindAddresses.Where(a => a.LocatorProfile != LocatorProfile.Database && a.LocatorProfile != LocatorProfile.MapServer).ForEach(async address => await address.CreateLocator());
            // MapServer sources get a find task. MapServerQuery and FulltextLayerPostgres sources
            // are not excluded by the first filter, so they get both CreateLocator and their query
            // task.
            _properties.FindAddresses.Where(a => a.LocatorProfile == LocatorProfile.MapServer).ForEach(async address => await address.CreateFindTask());
            _properties.FindAddresses.Where(a => a.LocatorProfile == LocatorProfile.MapServerQuery).ForEach(async address => await address.CreateQueryTask());//nacíst query
            _properties.FindAddresses.Where(a => a.LocatorProfile == LocatorProfile.FulltextLayerPostgres).ForEach(async address => await address.CreateFulltextQueryTask());//nacíst query
            // Every address source restarts its token reload, whatever its profile.
            _properties.FindAddresses.ForEach(address => address.StartTokenReload());
            // Reassigning ItemsSource and updating layout makes the settings tab show the current
            // sources.
            _settingTab!.FindAddressItemsControl.ItemsSource = _properties.FindAddresses;
            _settingTab.FindAddressItemsControl.UpdateLayout();
            // reverse geocode
            _properties.ReverseGeocodes.ForEach(async geocode =>
            {
                //nastavení
                geocode.StartTokenReload();
                await geocode.CreateLocator();
                if (geocode.Text != null)
                {
                    // The three case-insensitive replacements run in order. For example,
                    // "A{#NL}B<br>C</br>" becomes "A<br/>B<br>C</br>", then "A<br/>B <br/>C</br>",
                    // then "A<br/>B <br/>C".
                    geocode.Text = Regex.Replace(geocode.Text, "{#NL}", "<br/>", RegexOptions.IgnoreCase);
                    geocode.Text = Regex.Replace(geocode.Text, "<br>", " <br/>", RegexOptions.IgnoreCase);
                    geocode.Text = Regex.Replace(geocode.Text, "</br>", "", RegexOptions.IgnoreCase);
                }
            });
            // Reassigning Source makes the filtered view pick up the current ReverseGeocodes
            // collection.
            _reverseGeocodeView!.Source = _properties.ReverseGeocodes;
            _reverseGeocodeListBoxControl!.ReverseGeocodeListBox.UpdateLayout();
            _minimalizedReverseGeocodeListBoxControl!.ReverseGeocodeListBox.UpdateLayout();

            // Keeps exactly one coordinates entry available after the properties have reloaded
            // FindAddresses.
            if (_properties.FindAddresses.FirstOrDefault(address => address.IsCoords) == null)
            {
                _properties.FindAddresses.Add(new FindAddress
                {
                    Color = Colors.DodgerBlue,
                    DisplayName = "Souřadnice",
                    IsCoords = true
                });
            }
            // Reapplies sizes using the last window state reported by the expander, which is false
            // until the first state change.
            SetUserControlSize(_isWindow);
            FindAddressViewModel!.UpdateProperty();
            // Raised last, so subscribers see fully configured FindAddresses.
            SetCollection?.Invoke();
            #endregion
        }
     

        /// <summary>
        /// Maptip geocodes are never listed. Those with IsVisibleEmptyResult are always listed.
        /// Empty, whitespace or " - " results are hidden, and everything else, including items that
        /// are not ReverseGeocode, is shown.
        /// </summary>
        private void ReverseGeocodeViewOnFilter(object sender, FilterEventArgs e)
        {
            var reverseGeocode = e.Item as ReverseGeocode;
            //nemobjrazovat moje defaultní
            if (reverseGeocode != null && reverseGeocode.IsMaptip)
            {
                e.Accepted = false;
            }
            else if (reverseGeocode != null && reverseGeocode.IsVisibleEmptyResult)
            {
                e.Accepted = true;
            }
            else if (reverseGeocode != null && (string.IsNullOrWhiteSpace(reverseGeocode.Result) || reverseGeocode.Result == " - "))
            {
                //nebo prázdné
                e.Accepted = false;
            }
            else
                e.Accepted = true;
        }
        #endregion

        private IExpanderManager? _expanderControler;
        private int _expanderId;
        /// <summary>
        /// Last window state from the expander, reused by _properties_CommonPropertiesUpdated to
        /// size the control.
        /// </summary>
        private bool _isWindow;
        private int _moveMapDisabledCount;
        #region expander events
        /// <summary>
        /// Ignores other expanders. For this one it stores the window state, passes it to the view
        /// model and resizes. In docked mode with MaxWidthGridView of 0 or less, MinWidth is also
        /// pinned to 400, so the width is fixed at 400.
        /// </summary>
        private void ExpanderControlerOnControlStateChanged(int id, bool isWindow)
        {
            if (id == _expanderId)
            {
                _isWindow = isWindow;
                FindAddressViewModel!.IsWindow = isWindow;
                SetUserControlSize(isWindow);
                if (!isWindow)
                {
                    if (_properties!.MaxWidthGridView <= 0)
                    {
                        //vrat zpet puvodni velikost ovladacího prvku
                        _findAddressTab!.SimpleResultsGridView.MaxHeight = 400;
                        _findAddressTab.TableResultsGridView.MaxHeight = 400;
                        _findAddressControl!.MaxWidth = 400;
                        _findAddressControl!.MinWidth = 400;
                    }
                }
            }
        }
        #endregion
        #region public events

        /// <summary>
        /// Raised through the Raise extension by the property setters of this class.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion
        #region API
        
        #region world and NIS

        /// <param name="position">bod dat. systemu</param>
        /// <param name="distance">buffer v ZPV v metrech</param>
        /// <param name="attributes">vyhledávané atributy</param>
        /// <param name="isGetDistance">vracet vzdálenost k výsledkům</param>
        public async Task<Tuple<Dictionary<string, string>, MapPoint?>?>? GetWorldInformationAsync(MapPoint position,
            double distance, List<string> attributes, bool isGetDistance)
        {
            // Logs the point and attribute list, with "null" when attributes is null, before
            // forwarding to the reverse geocode view model.
            _logger.LogDebug("+ {0},{1};{2}", position?.X, position?.Y, attributes == null ? "null" : string.Join(",", attributes));
            // Any exception from the view model call is logged and turned into a null result
            // instead of reaching the caller.
            try
            {
                return await ReverseGeocodeViewModel!.GetWorldInformationAsync(position!, distance, attributes, isGetDistance);
            }
            catch (Exception e)
            {
                _logger.LogError(e, nameof(GetWorldInformationAsync));
                return null;
            }

        }

        public async Task<Feature?> FindGraphicNisizsAsync(string id, string? poiTypeId)
        {
            // Forwards without a try block, so exceptions reach the caller.
            return await FindAddressViewModel!.FindGraphicNisizsAsync(id, poiTypeId);
        }

        /// <summary>
        /// Same pattern as GetWorldInformationAsync: log the input, forward to
        /// ReverseGeocodeViewModel, and return null on any exception.
        /// </summary>
        public async Task<Tuple<Dictionary<string, string>, MapPoint?>?>? GetNISInformationAsync(MapPoint? position,
            double distance, List<string>? attributes, bool isGetDistance = false)
        {
            _logger.LogDebug("+ {0},{1};{2};{3}", position?.X, position?.Y, distance, attributes == null ? "null" : string.Join(",", attributes));
            try
            {
                return await ReverseGeocodeViewModel!.GetNISInformationAsync(position!, distance, attributes, isGetDistance);
            }
            catch (Exception e)
            {
                _logger.LogError(e, nameof(GetNISInformationAsync));
                return null;
            }

        }

        /// <summary>
        /// Forwards a point and attribute list for the ZSJ lookup. Failures are logged and return
        /// null.
        /// </summary>
        public async Task<Dictionary<string, string?>?> GetZSJNISInformationAsync(MapPoint? position,
            List<string> attributes)
        {
            _logger.LogDebug("+ {0},{1};{2}", position?.X, position?.Y, attributes == null ? "null" : string.Join(",", attributes));
            try
            {
                return await ReverseGeocodeViewModel!.GetZSJNISInformationAsync(position!, attributes);
            }
            catch (Exception e)
            {
                _logger.LogError(e, nameof(GetZSJNISInformationAsync));
                return null;
            }

        }

        #endregion

        #region find addresses

        /// <summary>
        /// Only stores the text and triggers the throttle timer; the search itself runs when the
        /// timer fires. It needs Initialized to have created the timer.
        /// </summary>
        public void DoFindAddresses(string searchText)
        {
            _logger.LogDebug("+ {0}", searchText);
            _searchText = searchText;
            _findAddressThrottleTimer!.Invoke();                    
        }

        /// <summary>
        /// Created empty in OnImportsSatisfied.
        /// </summary>
        public ObservableCollection<AddressCandidate>? ResultFoundAddresses { get; set; }

        /// <summary>
        /// The given element goes into the simple results menu. Because a WPF element can have only
        /// one parent, copies with the same Header and Command go to the table menu and the feature
        /// marker list. A non-RadMenuItem yields copies with null header and command.
        /// </summary>
        public void RegisterContextMenuToSpatialInfoResults(UIElement menuItem)
        {
            _findAddressTab!.SimpleResultsContextMenu.Items.Add(menuItem);
            
            //pro nastavovaní kolekce
            var rm = new RadMenuItem
            {
                Header = (menuItem as RadMenuItem)?.Header,
                Command = (menuItem as RadMenuItem)?.Command
            };
            // The copy's Visibility follows the original's one way, so hiding the original hides
            // every copy.
            rm.SetBinding(UIElement.VisibilityProperty, new Binding("Visibility") { Source = menuItem, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            _findAddressTab.TableResultsContextMenu.Items.Add(rm);


            //registrace i na featurech mapy
            var rm2 = new RadMenuItem
            {
                Header = (menuItem as RadMenuItem)?.Header,
                Command = (menuItem as RadMenuItem)?.Command
            };
            rm2.SetBinding(UIElement.VisibilityProperty, new Binding("Visibility") { Source = menuItem, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            FeatureMarkerSymbolMenuItems.Add(rm2);
        }

        /// <summary>
        /// Village, street and address code lookups forward to FindAddressViewModel without
        /// catching exceptions.
        /// </summary>
        public async Task<Envelope?> GetVillageExtentFromCodeAsync(int code)
        {
            return await FindAddressViewModel!.GetVillageExtentFromCodeAsync(code);
        }

        public async Task<MapPoint?> GetStreetPointFromCodeAsync(int code)
        {
            return await FindAddressViewModel!.GetStreetPointFromCodeAsync(code);
        }

        public async Task<MapPoint?> GetAddressPointFromCodeAsync(int code)
        {
            return await FindAddressViewModel!.GetAddressPointFromCodeAsync(code);
        }
        #endregion

        #region SpatialInfo

        /// <summary>
        /// Builds a new dictionary on every read, so changes to it do not affect the geocodes.
        /// </summary>
        public Dictionary<string, bool>? UsedSpatialInfos
        {
            get { return GetUsedSpatialInfos(); }
        }

        private Dictionary<string, bool>? GetUsedSpatialInfos()
        {
            var d = new Dictionary<string, bool>();
            // Dictionary.Add throws on a repeated key, so reverse geocode Uuids must be unique for
            // this getter to succeed.
            _properties!.ReverseGeocodes.ForEach(r => d.Add(r.Uuid, r.IsUse));
            return d;
        }

        public void SetUsedSpatialInfo(string uuid, bool isUse)
        {
            // Only the first geocode with the Uuid is changed; an unknown Uuid is ignored.
            var reverseGeocode = _properties!.ReverseGeocodes.FirstOrDefault(i => i.Uuid == uuid);
            if (reverseGeocode != null) reverseGeocode.IsUse = isUse;
        }
        public void EnableAllSpatialInfo(bool isUse = true)
        {
            _properties!.ReverseGeocodes.ForEach(geocode => geocode.IsUse = isUse);
        }

        /// <summary>
        /// Entries are matched by SystemDataId. A new id appends an entry with IsCoords set and the
        /// SystemDataCollection profile. A known id only gets a new collection, so its FindAddress
        /// DisplayName stays as first registered: registering id 5 as "A" and then as "B" leaves
        /// "A" on the entry and "B" on the collection.
        /// </summary>
        public void RegisterCollection(int id, IEnumerable handledCollection, string displayName, string xPath, string yPath, string searchPath, string addressPath)
        {
            var address = _properties!.FindAddresses.FirstOrDefault(address => address.SystemDataId == id);
            if (address == null)
            {
                address = new FindAddress
                {
                    SystemDataId = id,
                    IsCoords = true,
                    LocatorProfile = LocatorProfile.SystemDataCollection,
                    DisplayName = displayName,
                    SystemDataCollection = new SystemDataCollection(handledCollection)
                    {
                        XPath = xPath,
                        YPath = yPath,
                        SearchPath = searchPath,
                        AddressPath = addressPath,
                        DisplayName = displayName
                    }
                };
                _properties.FindAddresses.Add(address);
            }
            else
            {
                address.SystemDataCollection = new SystemDataCollection(handledCollection)
                {
                    XPath = xPath,
                    YPath = yPath,
                    SearchPath = searchPath,
                    AddressPath = addressPath,
                    DisplayName = displayName
                };
            }
        }

        #endregion

        #region events

        /// <summary>
        /// SetCollection is raised at the end of each properties update. The other four are raised
        /// only through the matching Invoke methods below.
        /// </summary>
        public event SetCollectionHandler? SetCollection;
        public event SelectedFindAddressHandler? SelectedFindAddress;
        public event ZoomToFindAddressHandler? ZoomToFindAddress;
        public event ZoomToAllFindAddressResultHandler? ZoomToAllFindAddressResult;
        public event ClearAllFindAddressResultHandler? ClearAllFindAddressResult;

        #endregion

        /// <summary>
        /// Returns null when no reverse geocode has the Uuid.
        /// </summary>
        public string? GetNameByUuid(string uuid)
        {
            var reverseGeocode = _properties!.ReverseGeocodes.FirstOrDefault(i => i.Uuid == uuid);
            return reverseGeocode?.DisplayName;
        }

        /// <summary>
        /// Requires RouteViewModel, which exists only when routing was resolved. IsCanSearch is
        /// held false while the route texts are set and results cleared, then set true at the end.
        /// A null point leaves that end unchanged; a given one becomes its WGS string and marks the
        /// end as set.
        /// </summary>
        public void UseCoordToSearch(MapPoint? from, MapPoint? to)
        {
            //zrusení akce v hledani addres

            RouteViewModel!.IsCanSearch = false;
            if (from != null)
            {
                RouteViewModel.FromSearchText = FindCoordsViewModel!.GetWgsString(from);
                RouteViewModel.IsSetFrom = true;
            }
            if (to != null)
            {
                RouteViewModel.ToSearchText = FindCoordsViewModel!.GetWgsString(to);
                RouteViewModel.IsSetTo = true;
            }

            //smazat předevřítm v route tab aktuální výsledky
            if (RouteViewModel.IsActiveTab)
            {
                // Clears results, both graphics layers and both counters only while the route tab
                // is active.
                RouteViewModel.FindAddressViewModel!.FindAddressResults.Clear();
                RouteViewModel.FindAddressViewModel.MapVisualizer!.ShapeGraphicsLayer.Graphics.Clear();
                RouteViewModel.FindAddressViewModel.MapVisualizer.PointGraphicsLayer.Graphics.Clear();
                RouteViewModel.FindAddressViewModel.ResultsCount = 0;
                RouteViewModel.FindAddressViewModel.TotalCount = 0;
            }

            RouteViewModel.IsCanSearch = true;
        }

        public void SetMaptip()
        {
            // The current map scale is compared against each maptip geocode's scale bounds.
            double mapScale = _mapPlugin!.GetScale();
            var maptipResults = _properties!.ReverseGeocodes
                .Where(geocode =>
                {
                    // Unused geocodes, and any geocode that is not a maptip, never pass, because
                    // rVal starts false.
                    if (!geocode.IsUse)
                        return false;
                    bool rVal = false;
                    //need testing scale
                    if (geocode.IsMaptip)
                    {
                        if (geocode.MaxScale != null && geocode.MinScale != null)
                        {
                            // With both bounds, the scale must lie strictly between them. For
                            // example, MaxScale 1000 and MinScale 50000 accept 10000 but reject
                            // 60000.
                            rVal = ((geocode.MaxScale < mapScale) && (mapScale < geocode.MinScale));
                        }
                        else
                        {
                            // With one bound only, MinScale is an upper limit and MaxScale a lower
                            // limit. With neither, every scale passes.
                            if (geocode.MinScale != null)
                                rVal = mapScale < (int)geocode.MinScale;
                            else if (geocode.MaxScale != null)
                                rVal = (int)geocode.MaxScale < mapScale;
                            else rVal = true;
                        }
                    }
                    if (rVal)
                    {
                        // Among scale-matching geocodes, empty, whitespace or " - " results are
                        // dropped unless IsVisibleEmptyResult is set, which mirrors the list box
                        // filter.
                        if (geocode.IsVisibleEmptyResult)
                            rVal = true;
                        else if (string.IsNullOrWhiteSpace(geocode.Result) || geocode.Result is " - ")
                            rVal = false;
                    }

                    return rVal;
                })
                .Select(geocode => MaptipResult.Create(geocode.IsTemplateText, geocode.Text, geocode.Result, geocode.ResultGeometry, geocode.Color)).ToList();
            _mapPlugin?.ShowMapTooltip(maptipResults);
            // The same results go to the map tooltip and the direction info. Then
            // MoveMapDisabledCount is set to 10 on the view model.
            _directionInfo?.SetGeocodeReverseMaptip(maptipResults);
            //prevence opetovného vyhledávání
            ReverseGeocodeViewModel!.MoveMapDisabledCount = 10;
        }

        public void ClearAllFindAddressResultInvoke()
        {
            // With no subscribers, these Invoke methods do nothing.
            ClearAllFindAddressResult?.Invoke();
        }

        public void ZoomToAllFindAddressResultInvoke()
        {
            ZoomToAllFindAddressResult?.Invoke();
        }

        public void SelectedFindAddressInvoke(string uuid)
        {
            SelectedFindAddress?.Invoke(uuid);
        }

        public void ZoomToFindAddressInvoke(string uuid)
        {
            ZoomToFindAddress?.Invoke(uuid);
        }
        #endregion
    }

}

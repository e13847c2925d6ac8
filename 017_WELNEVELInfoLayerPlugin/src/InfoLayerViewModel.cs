/*
 * Runs the map "info" tool: it answers map clicks by identifying map layers at the clicked point
 * and showing the results. A click that passes the mode checks stores the point in the model and
 * starts a throttle timer. The timer computes static templates, runs the layer identify and then
 * the WMS query, and fills Model.InfoResults. A change of the selected result selects the feature,
 * draws its geometry and shows any HTML. Adding a position object identifies around it in the same
 * way, and other plugins can query layers, popup fields and nearest SQL rows through the public
 * async methods. OnImportsSatisfied must run before Initialized and before any map event, because
 * almost every field is filled there.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Mapping.Popups;
using Esri.ArcGISRuntime.UI.Controls;
using HtmlAgilityPack;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.InfoSqlUtils;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Models;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisMainFormCore.ExpanderControler;
using WELNEVEL.InfoLayerPlugin.Graphics;
using WELNEVEL.InfoLayerPlugin.Models;
using Telerik.Windows;
using Telerik.Windows.Controls;

#endregion

namespace WELNEVEL.InfoLayerPlugin;

public class InfoLayerViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged, IInfoLayers
{
    private readonly System.Windows.Threading.Dispatcher
        _currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<InfoLayerViewModel> _logger;
    /// <summary>
    /// _autoMode and _cursorMode are always set as opposites by the two mode setters.
    /// </summary>
    private bool _autoMode;
    private IControlManager _controlManager;
    private bool _cursorMode;
    private ExpanderManager _expanderManager;
    private int _expanderId;
    private InfoUserControl _infoUserControl;
    private IMapPlugin _mapPlugin;
    private InfoLayersMapVisualizer _mapVisualizer;
    private INotificationManager _notificationManager;
    /// <summary>
    /// When true, the next mode change leaves the map cursor as it is, and the setter resets the
    /// flag to false.
    /// </summary>
    private bool _otherChangeCursor;
    private IPhoneCall _phoneCall;
    private InfoLayerPluginProperties _properties;
    /// <summary>
    /// Created in OnImportsSatisfied. Each click or context-menu request goes through it rather
    /// than querying at once.
    /// </summary>
    private ThrottleTimer _queryThrottleTimer;
    private PositionObject _selectedPositionObject;
    private StaticTemplatesViewModel _staticTemplatesViewModel;
    private WmsInfoViewModel _wmsInfoViewModel;
    /// <summary>
    /// Visible until OnImportsSatisfied replaces it with the configured default. AllMode and
    /// VisibleMode both read this one value.
    /// </summary>
    private InfoLayerOption _infoOption = InfoLayerOption.Visible;
    private IAutoNotice _autoNotice;
    private readonly SqlInfoDbLoader _sqlInfoDbLoader = new();

    public InfoUserControl InfoUserControl => _infoUserControl;

    /// <summary>
    /// A real change clears results, the click point and result graphics, and sets the cursor. The
    /// property changes and both notifications are raised even when the value is the same.
    /// </summary>
    public bool AutoMode
    {
        get => _autoMode;
        set
        {
            if (value != _autoMode)
            {
                Model.InfoResults.Clear();
                _mapVisualizer.RemoveClickPoint();
                _mapVisualizer.RemoveResults();
                // Leaving auto mode shows the Help cursor, and entering it shows the Arrow.
                if (!_otherChangeCursor)
                    _mapPlugin.SetMapCursor(!value
                        ? Cursors.Help
                        : Cursors.Arrow);
                _otherChangeCursor = false;
            }

            _autoMode = value;
            _cursorMode = !value;
            PropertyChanged.Raise(() => AutoMode);
            PropertyChanged.Raise(() => CursorMode);
        }
    }

    /// <summary>
    /// Mirrors AutoMode. Entering cursor mode also makes this object the active map tool, using its
    /// ToString() as the tool key.
    /// </summary>
    public bool CursorMode
    {
        get => _cursorMode;
        set
        {
            if (value != _cursorMode)
            {
                Model.InfoResults.Clear();
                _mapVisualizer.RemoveClickPoint();
                _mapVisualizer.RemoveResults();
                if (value) _mapPlugin.SetToolActive(ToString(), true);
                if (!_otherChangeCursor)
                    _mapPlugin.SetMapCursor(value
                        ? Cursors.Help
                        : Cursors.Arrow);
                _otherChangeCursor = false;
            }

            _cursorMode = value;
            _autoMode = !value;
            PropertyChanged.Raise(() => CursorMode);
            PropertyChanged.Raise(() => AutoMode);
        }
    }

    /// <summary>
    /// Together with VisibleMode it acts as a radio pair: only setting true switches the option,
    /// and setting false is ignored.
    /// </summary>
    public bool AllMode
    {
        get => _infoOption == InfoLayerOption.All;
        set
        {
            if (value && _infoOption != InfoLayerOption.All)
            {
                _infoOption = InfoLayerOption.All;
                RaiseInfoOptionChanged();
            }
        }
    }

    public bool VisibleMode
    {
        get => _infoOption == InfoLayerOption.Visible;
        set
        {
            if (value && _infoOption != InfoLayerOption.Visible)
            {
                _infoOption = InfoLayerOption.Visible;
                RaiseInfoOptionChanged();
            }
        }
    }

    public InfoLayerModel Model { get; set; }

    /// <summary>
    /// The popup fields of one sublayer of the map layer with the info layer id, as field name and
    /// label; empty when the layer or sublayer is not found.
    /// </summary>
    public Dictionary<string, string> GetInfoAttributtes(string infoLayerId, int subLayerId)
    {
        // Only an ArcGISMapImageLayer has sublayers here. Any other layer type, a missing id or a
        // missing sublayer gives null and falls through to the empty dictionary.
        var sublayer = (_mapPlugin.MapView.Map.AllLayers.FirstOrDefault(l => l.Id == infoLayerId) as ArcGISMapImageLayer)?
            .Sublayers.FirstOrDefault(s => s.Id == subLayerId);
        // ToDictionary throws if two popup fields share a field name.
        return sublayer?.PopupDefinition?.Fields.ToDictionary(f => f.FieldName, f => f.Label) ?? [];
    }

    /// <summary>
    /// Identifies each map layer whose id is asked for at the position; a cancelled token stops
    /// before the next layer.
    /// </summary>
    public async Task<Dictionary<string, List<Dictionary<string, string>>>> GetInfoResultsAsync(MapPoint position,
        List<string> infoLayerIds, CancellationToken token)
    {
        var results = new Dictionary<string, List<Dictionary<string, string>>>();
        // When the map plugin gives no screen point for the position, no layer is queried and the
        // empty dictionary is returned.
        if (_mapPlugin.GetPointFromMapPoint(position) is not { } point)
        {
            return results;
        }

        foreach (var layer in _mapPlugin.MapView.Map.AllLayers.Where(l => infoLayerIds.Contains(l.Id)))
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            // Uses the normal identify tolerance, and asks for geo-elements and not only popups.
            var result = await _mapPlugin.MapView.IdentifyLayerAsync(layer, point, _properties.IdentifyTolerance, false);
            // Flattens the layer's own elements and those of its direct sublayer results into one
            // list of attribute maps, with values as strings or null. For example, a layer with 1
            // element and a sublayer with 2 elements gives 3 maps under that layer's id.
            results[layer.Id] = result.GeoElements.Concat(result.SublayerResults.SelectMany(r => r.GeoElements))
                .Select(g => g.Attributes.ToDictionary(a => a.Key, a => a.Value?.ToString())).ToList();
        }

        return results;
    }

    /// <summary>
    /// The nearest row of each SQL source that uses nearest info, as its key and value templates.
    /// </summary>
    public async Task<Dictionary<string, string>> GetNearestInfoAsync(double x, double y)
    {
        var nearestInfos = new Dictionary<string, string>();
        foreach (var sqlInfo in _properties.SqlInfos.Where(s => s.NearestInfo.IsUse))
        {
            // 031 reads its own SqlInfo, which has the same members as this plugin's.
            var results = await _sqlInfoDbLoader.GetSqlInfoAsync(JsonConvert.DeserializeObject<GisCore.InfoSqlUtils.Model.SqlInfo>(
                JsonConvert.SerializeObject(sqlInfo)), new MapPoint(x, y));
            // Only the first result row's nearest info is used. A later source with the same key
            // overwrites an earlier one.
            if (results?.FirstOrDefault()?.NearestInfoResult is { } nearest)
            {
                nearestInfos[nearest.Key] = nearest.Value;
            }
        }

        return nearestInfos;
    }

    /// <summary>
    /// Raised whenever the map plugin reports a changed map configuration.
    /// </summary>
    public event EventHandler? InfoLayersChanged;
    public ObservableCollection<PositionObject> PositionObjects { get; } = new();

    /// <summary>
    /// The setter always raises a change, and OnPropertyChanged then identifies around any non-null
    /// value.
    /// </summary>
    public PositionObject? SelectedPositionObject
    {
        get => _selectedPositionObject;
        set
        {
            _selectedPositionObject = value;
            PropertyChanged.Raise(() => SelectedPositionObject);
        }
    }

    public ICommand ZoomToResultExtentCmd { get; set; }

    public ICommand? MakeCallCommand { get; }

    public StaticTemplatesViewModel StaticTemplatesVM => _staticTemplatesViewModel;

    public InfoLayerViewModel(IServiceProvider serviceProvider, ILogger<InfoLayerViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        // Enabled only when an IPhoneCall service was resolved, so it stays disabled before
        // OnImportsSatisfied and when no service is registered.
        MakeCallCommand = new RelayCommand(MakePhoneCall, o => _phoneCall != null);
        // Zooming needs a selected result with at least one geo-element.
        ZoomToResultExtentCmd = new RelayCommand(o => ZoomToResultExtent(),
            o => Model?.SelectedInfoResult?.GeoElements?.Count > 0);
        // The view model listens to its own notifications so that selecting a position object
        // starts an identify.
        PropertyChanged += OnPropertyChanged;
    }

    /// <summary>
    /// Clears earlier results and identifies at the screen point of the selected position object.
    /// Passing showClickPoint false keeps the selection set, so the identify uses
    /// AutoInfoToleranceMeters. Being async void, any exception not caught inside goes to the
    /// dispatcher.
    /// </summary>
    private async void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(SelectedPositionObject) && SelectedPositionObject != null)
        {
            Model.InfoResults.Clear();
            Model.SelectedInfoResult = null;
            var point = SelectedPositionObject.Point;
            var pointFromMapPoint = _mapPlugin.GetPointFromMapPoint(point);
            if (pointFromMapPoint == null)
            {
                // A null screen point means the position could not be mapped to the view. Zooming
                // to it first lets the second conversion succeed; if it still fails, nothing is
                // identified.
                _mapPlugin.ZoomTo(point);
                pointFromMapPoint = _mapPlugin.GetPointFromMapPoint(point);
            }

            if (pointFromMapPoint is { } p)
            {
                await ExecuteLayerIdentificationAsync(false, p);
            }
        }
    }

    /// <summary>
    /// Both flags derive from _infoOption, so both are raised on any change.
    /// </summary>
    private void RaiseInfoOptionChanged()
    {
        PropertyChanged.Raise(() => AllMode);
        PropertyChanged.Raise(() => VisibleMode);
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Resolves every dependency from the service provider. Only IPhoneCall is optional; the others
    /// are assumed present, and a missing one fails later on first use.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _controlManager = _serviceProvider.GetService<IControlManager>()!;
        _notificationManager = _serviceProvider.GetService<INotificationManager>()!;
        _properties = _serviceProvider.GetService<InfoLayerPluginProperties>()!;
        _mapVisualizer = _serviceProvider.GetService<InfoLayersMapVisualizer>()!;
        _expanderManager = _serviceProvider.GetService<ExpanderManager>()!;
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>()!;
        _phoneCall = _serviceProvider.GetService<IPhoneCall>();
        Model = _serviceProvider.GetService<InfoLayerModel>()!;
        _staticTemplatesViewModel = _serviceProvider.GetService<StaticTemplatesViewModel>()!;
        _wmsInfoViewModel = _serviceProvider.GetService<WmsInfoViewModel>()!;
        _autoNotice = _serviceProvider.GetService<IAutoNotice>()!;

        // Raising here updates bound mode buttons to the configured default.
        _infoOption = _properties.DefaultInfoLayerOption;
        RaiseInfoOptionChanged();

        // Model changes drive result selection display and clearing when info is turned off.
        Model.PropertyChanged += SelectedInfoResultOnPropertyChanged;
        _mapPlugin.MapMouseClick += MapPluginOnMapMouseClick;
        // A changed map or layer changes the info layers that the lists of other plugins show.
        _mapPlugin.MapConfigChanged += (sender, e) => InfoLayersChanged?.Invoke(this, e);
        // Sets a floor of 250 ms on the query interval: a configured 100 gives 250, and 400 stays
        // 400.
        var queryThrottleTime = Math.Max(_properties.QueryThrottleTime, 250);
        _queryThrottleTimer = new ThrottleTimer(queryThrottleTime, QueryThrottleTimeAction);

        PositionObjects.CollectionChanged += PositionObjects_CollectionChanged;
        _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
    }

    /// <summary>
    /// Applies updated settings. IsAutoInfoEnabled picks the mode, and InfoActive comes from
    /// ShowAutoInfo in auto mode or from IsInfoEnabledAfterStart otherwise. A mode change through
    /// the AutoMode setter also clears current results.
    /// </summary>
    private void PropertiesOnCommonPropertiesUpdated()
    {
        AutoMode = _properties.IsAutoInfoEnabled;
        if (AutoMode)
        {
            Model.InfoActive = _properties.ShowAutoInfo;
        }
        else
        {
            Model.InfoActive = _properties.IsInfoEnabledAfterStart;
        }
    }

    private void PositionObjects_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Passes a snapshot list of the current objects on every add, remove or reset.
        _autoNotice.Invoke(PositionObjects.ToList());
        // A selection whose object was removed counts as none, so later objects still get identified.
        if (SelectedPositionObject == null || !PositionObjects.Contains(SelectedPositionObject))
        {
            // Picks the last object, usually the newest. An empty collection gives null, and
            // nothing is identified.
            SelectedPositionObject = PositionObjects.LastOrDefault();
        }
    }

    /// <summary>
    /// The checks are ordered: auto mode without manual clicks allowed, a non-identify interaction
    /// mode and a right click each return before anything is cleared.
    /// </summary>
    private void MapPluginOnMapMouseClick(MapPoint mapPoint, Point position, MouseButtonEventArgs e)
    {
        if (AutoMode && !_properties.IsEnabledManualInAuto)
        {
            return;
        }

        if (_mapPlugin.MapInteractionMode != MapInteractionMode.IdentifyAll &&
            _mapPlugin.MapInteractionMode != MapInteractionMode.IdentifyInfo)
        {
            return;
        }

        if (e.ChangedButton == MouseButton.Right)
        {
            return;
        }

        // Results are cleared even when info is inactive, so a click with info off still empties
        // the panel.
        Model.InfoResults.Clear();
        Model.SelectedInfoResult = null;
        if (!Model.InfoActive)
        {
            return;
        }

        // The throttled action reads these stored positions when it runs, not the values at this
        // particular click.
        Model.LastMouseMapPoint = mapPoint;
        Model.LastMousePosition = position;
        _queryThrottleTimer.Invoke();
    }

    /// <summary>
    /// Registers the info panel as a ribbon expander. Its toggle button is two-way bound to
    /// Model.InfoActive, and it is shown or hidden by IsInfoEnabled. It needs the services resolved
    /// in OnImportsSatisfied.
    /// </summary>
    private void InitializeControls()
    {
        _infoUserControl = new InfoUserControl
        {
            DataContext = this
        };
        var ribbonExpanderConfig = _expanderManager.RegisterExpander(_infoUserControl, "Info",
            "/WELNEVEL.InfoLayerPlugin;component/Images/info.png", "HomeRibbonTab/InfoRibbonGroup/", 0, 630, 800,
            new Tuple<string, int>("/WELNEVEL.InfoLayerPlugin;component/Images/info.png", 6));
        _expanderId = ribbonExpanderConfig.Id;
        ribbonExpanderConfig.ToggleButton.ToolTip = "Kliknutím zobrazit informace z mapových vrstev";
        ribbonExpanderConfig.ToggleButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
            new System.Windows.Data.Binding("InfoActive")
            {
                Source = Model, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        ribbonExpanderConfig.ToggleButton.SetBinding(UIElement.VisibilityProperty, new System.Windows.Data.Binding(
            $"{nameof(InfoLayerPluginProperties.IsInfoEnabled)}")
        {
            Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            Converter = new BooleanToVisibilityConverter()
        });
        ribbonExpanderConfig.ToggleButton.Unchecked += showInfoButton_Unchecked;
        ribbonExpanderConfig.ToggleButton.Checked += showInfoButton_Checked;

        // The menu item may be absent. When present, it runs an identify at the last right-click
        // position.
        if (ribbonExpanderConfig.MenuItem != null)
        {
            ribbonExpanderConfig.MenuItem.Command = new RelayCommand(o => ShowInfoForPosition(), null);
            ribbonExpanderConfig.MenuItem.SetBinding(UIElement.VisibilityProperty, new System.Windows.Data.Binding(
                            $"{nameof(InfoLayerPluginProperties.IsInfoEnabled)}")
            {
                Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });
        }

        // The busy indicator follows Model.Loading, which ExecuteLayerIdentificationAsync sets
        // around its work.
        ribbonExpanderConfig.BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty,
            new System.Windows.Data.Binding(nameof(Model.Loading)) { Source = Model });
    }

    /// <summary>
    /// Adds a result only when a layer result has both geo-elements and popups, naming it by the
    /// first popup's title. It then recurses into sublayer results at any depth.
    /// </summary>
    private void ProcessIdentifyLayerResult(IdentifyLayerResult result, string originalLayerName)
    {
        if (result.GeoElements.Count > 0 && result.Popups.Count > 0)
        {
            var infoResult = new InfoResult
            {
                LayerName = result.Popups[0].Title,
                GeoElements = result.GeoElements.ToList(),
                Popups = result.Popups.ToList()
            };
            Model.InfoResults.Add(infoResult);
        }

        foreach (var subResult in result.SublayerResults)
        {
            ProcessIdentifyLayerResult(subResult, originalLayerName + " - " + subResult.LayerContent.Name);
        }

        // Runs after every call, including recursive ones. The final value is the first result in
        // the whole list, or null when the list is empty.
        Model.SelectedInfoResult = Model.InfoResults.FirstOrDefault();
    }

    private async void QueryThrottleTimeAction()
    {
        #region Static templates

        // Static templates are computed before the layer identify starts, not in parallel with it.
        _staticTemplatesViewModel.ComputeStaticTemplates();

        #endregion

        await ExecuteLayerIdentificationAsync();
    }

    /// <summary>
    /// Runs the identify pass for a point, or for the last mouse position when point is null.
    /// Loading is set at the start and cleared after the layer and WMS steps; a failure of either
    /// step is logged.
    /// </summary>
    private async Task ExecuteLayerIdentificationAsync(bool showClickPoint = true, Point? point = null)
    {

        Model.Loading = true;
        // A click clears any selected position object, and that also makes the identify below use
        // IdentifyTolerance instead of the auto tolerance.
        if (showClickPoint)
        {
            SelectedPositionObject = null;
            _mapVisualizer.ShowClickPoint(Model.LastMouseMapPoint);
        }

        int tolerance;
        if (SelectedPositionObject is not null)
        {
            tolerance = _properties.AutoInfoToleranceMeters;
        }
        else
        {
            tolerance = _properties.IdentifyTolerance;
        }

        try
        {
            // Identifies all map layers at once at the given point, or at the stored mouse
            // position when none is given.
            var identifyLayerResults =
                await _mapPlugin.MapView.IdentifyLayersAsync(point ?? Model.LastMousePosition, tolerance, false);
            foreach (var identifyLayerResult in identifyLayerResults)
            {
                // In Visible mode, results of hidden layers are skipped. In All mode, every layer
                // is processed.
                if (!VisibleMode || identifyLayerResult.LayerContent.IsVisible)
                {
                    ProcessIdentifyLayerResult(identifyLayerResult, identifyLayerResult.LayerContent.Name);
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Layer identification failed");
        }

        try
        {
            // Runs even when the layer identify failed, because each step has its own catch.
            await _wmsInfoViewModel.ExecuteAsync(Model.LastMouseMapPoint, point ?? Model.LastMousePosition, _properties.WmsInfos, VisibleMode);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "WMS info execution failed");
        }
        // Reached in every case, since both steps catch their exceptions.
        Model.Loading = false;
    }

    /// <summary>
    /// Reacts to two model properties. A new selection updates the map feature selection, the
    /// result graphics and the HTML view; turning info off clears results and graphics.
    /// </summary>
    private async void SelectedInfoResultOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Model.SelectedInfoResult))
        {
            (Model.LastLayer as FeatureLayer)?.ClearSelection();
            if (Model.SelectedInfoResult?.GeoElements?.FirstOrDefault() is ArcGISFeature feature)
            {
                // The layer is looked up by the result's LayerName, which is the first popup's
                // title. When no feature layer matches, nothing is selected.
                Model.LastLayer = _mapPlugin.GetLayerByName(Model.SelectedInfoResult.LayerName);
                (Model.LastLayer as FeatureLayer)?.SelectFeature(feature);
            }

            // The selected result's geometry is drawn too, also for layers that cannot select.
            if (Model.SelectedInfoResult?.GeoElements?.FirstOrDefault()?.Geometry is { } geometry)
            {
                _mapVisualizer.ShowResult(geometry);
            }
            else
            {
                _mapVisualizer.RemoveResults();
            }

            // Only WMS results carry HTML. For all other results the browser is collapsed.
            if (Model.SelectedInfoResult?.HtmlSource != null) // populating html source from wms
            {
                _infoUserControl.ResultsWebBrowser.NavigateToString(Model.SelectedInfoResult.HtmlSource);
                _infoUserControl.ResultsWebBrowser.Visibility = Visibility.Visible;
            }
            else
            {
                _infoUserControl.ResultsWebBrowser.Visibility = Visibility.Collapsed;
            }
        }

        if (e.PropertyName == nameof(Model.InfoActive))
        {
            if (!Model.InfoActive)
            {
                Model.SelectedInfoResult = null;
                Model.InfoResults.Clear();
                _mapVisualizer.ClearAll();
            }
        }
    }

    /// <summary>
    /// Checking the ribbon button re-activates the tool only in cursor mode. In auto mode the map
    /// tool is left as it is.
    /// </summary>
    private void showInfoButton_Checked(object sender, RoutedEventArgs e)
    {
        if (CursorMode)
        {
            _mapPlugin.SetToolActive(ToString(), true);
        }
    }

    /// <summary>
    /// Only the map graphics are removed here. Results are cleared by the InfoActive change that
    /// the two-way binding causes.
    /// </summary>
    private void showInfoButton_Unchecked(object sender, RoutedEventArgs e)
    {
        _mapVisualizer.RemoveClickPoint();
        _mapVisualizer.RemoveResults();
    }

    /// <summary>
    /// Identifies at the last right-button-down position, as from a context menu. It forces info on
    /// and cursor mode, then queues the query through the throttle timer.
    /// </summary>
    private void ShowInfoForPosition()
    {
        Model.InfoResults.Clear();
        Model.SelectedInfoResult = null;
        Model.LastMouseMapPoint = _mapPlugin.LastMouseRightButtonDownMapPoint;
        Model.LastMousePosition = _mapPlugin.LastMouseRightButtonDownPosition;
        Model.InfoActive = true;
        CursorMode = true;
        // Called even when CursorMode was already true, because the setter activates the tool only
        // on a real change.
        _mapPlugin.SetToolActive(ToString(), true);
        _queryThrottleTimer.Invoke();
    }

    /// <param name="o">paramater.Key = Source, parameter.Value = PhoneNumber</param>
    private void MakePhoneCall(object? o)
    {
        if (_phoneCall == null)
        {
            return;
        }

        // Only a KeyValuePair<string, string> is accepted. Any other argument does nothing.
        if (o != null && o is KeyValuePair<string, string> parameter)
        {
            try
            {
                var phoneNumber = parameter.Value.Trim();
                var source = parameter.Key.Trim();
                // A blank number or a single "-" counts as no number, and no call is made.
                if (string.IsNullOrWhiteSpace(phoneNumber) || phoneNumber.Equals("-"))
                {
                    _logger.LogDebug("Empty phone number");
                    return;
                }

                _logger.LogDebug("start>" + phoneNumber);
                _phoneCall.MakeCall(phoneNumber, source);
                return;
            }
            catch (Exception e)
            {
                var message = $"Nepodařilo se vyvolat hovor : {'s'}";
                _logger.LogError(e, message);
                // Without a notification manager, the error is shown in a dialog instead of the
                // system log.
                if (_notificationManager == null)
                {
                    RadWindowHelper.ShowErrorMB("Telefonní hovor", message + "\n");
                }
                else
                {
                    _notificationManager.AddNotification("Telefonní hovor", message, NotificationTypeEnum.Error,
                        NotificationTargetEnum.SystemLog);
                }
            }
        }
    }

    /// <summary>
    /// parameterName keeps its braces, so "{TEL}" matches the attribute key "TEL". Returns null
    /// when no key matches or when the value is null.
    /// </summary>
    private string? GetParameterValue(Popup popup, string parameterName)
    {
        string? val = popup.GeoElement.Attributes
            .Where(a => "{" + a.Key + "}" == parameterName)
            .Select(a => a.Value?.ToString())
            .FirstOrDefault();
        return val;
    }

    /// <summary>
    /// Replaces only the first brace pair. For example, "tel:{PHONE}x" with PHONE = "123" gives
    /// "tel:123x". When no value is found, the error is logged and the placeholder becomes empty
    /// text, giving "tel:x".
    /// </summary>
    private string GetCompleteStringWithPossibleParameter(string source, Popup popup)
    {
        string completeString = string.Empty;
        // checking whether the string includes parameters which should be added from the geoElement attributes
        if (source.Contains("{") && source.Contains("}"))
        {
            completeString += source.Substring(0, source.IndexOf('{'));
            var lengthOfParameter = source.IndexOf('}') - source.IndexOf('{') + 1;
            var parameterName = source.Substring(source.IndexOf('{'), lengthOfParameter);
            string? parameterValue = GetParameterValue(popup, parameterName);

            if (parameterValue is null)
            {
                _logger.LogError("unable to find value in geoElement attributes for parameter " + parameterName);
            }
            completeString += parameterValue;
            var lengthOfLastString = source.Length - source.IndexOf('}') - 1;
            completeString += source.Substring(source.IndexOf('}') + 1, lengthOfLastString);
        }
        else
        {
            completeString = source;
        }

        return completeString;
    }

    private async void ZoomToResultExtent()
    {
        // Zooms to the combined extent of every geometry of the selected result. The command's
        // CanExecute ensures there is at least one geo-element.
        await _mapPlugin.ZoomToAsync(GeometryEngine.CombineExtents(
            Model.SelectedInfoResult.GeoElements.Select(g => g.Geometry).ToArray()));
    }

    /// <summary>
    /// Builds the ribbon controls. It must follow OnImportsSatisfied, because the controls bind to
    /// the model and properties resolved there.
    /// </summary>
    public void Initialized()
    {
        InitializeControls();
    }
}

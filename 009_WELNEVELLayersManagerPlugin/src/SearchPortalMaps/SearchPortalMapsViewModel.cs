/*
 * Backs a portal window for choosing a map. It finds web maps on an ArcGIS portal by public tag
 * search, by the user's own content, or by a single item id, and makes the chosen one the active
 * map through the map plugin. It can also move layers from a local mobile map package into the
 * current map. Most editable properties write their values into the shared
 * LayersManagerPluginProperties object, and _properties_CommonPropertiesUpdated copies stored
 * values back, so the two stay in step both ways. The class listens to its own PropertyChanged
 * event: editing the URL, user name or password drops all credentials and resets authorization,
 * while editing any mobile package setting makes the map plugin announce a configuration change.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Http;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Portal;
using Esri.ArcGISRuntime.Security;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.LayersManagerPlugin.LayerConfiguration;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model;
using TelerikUtils.PredefinedDialogs;

namespace WELNEVEL.LayersManagerPlugin.SearchPortalMaps;

/// <summary>
/// Most setters write through to _properties, and several handlers dereference _mapPlugin with the
/// null-forgiving operator. OnImportsSatisfied must therefore have run before any property is set
/// or any command is executed; otherwise those calls throw NullReferenceException.
/// </summary>
public class SearchPortalMapsViewModel : INotifyPropertyChanged, ISingletonService, IPartImportsSatisfiedNotification
{

    /// <summary>
    /// Fixed id used to look up the package group layer through the map plugin, so a later package
    /// load finds and reuses the group it created earlier instead of adding a second one.
    /// </summary>
    public const string MobileMapPackageGroupLayerId = "__mobileMapPackage";
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<SearchPortalMapsViewModel> _logger;
    private bool _authorizedArcGis;
    private ConfigurationType _configurationType;

    private ICommand? _fixUrlCmd;

    private bool _integratedWindowsAuthentication;

    /// <summary>
    /// Starts true, so own-server mode is the default; unlike most settings it is neither written
    /// to nor restored from the properties object.
    /// </summary>
    private bool _isOwnServer = true;

    private bool _isPortalConfig;
    private bool _isPublicServer;

    private ICommand? _loadByItemCmd;
    private ICommand? _loadDataCmd;
    private ICommand? _loadSelectedItemCmd;
    private ICommand? _loginCmd;

    private TaskCompletionSource<Credential?>? _loginTaskCompletionSource;

    private IMapPlugin? _mapPlugin;

    private bool _mobileMapEnabled;

    private string? _mobileMapFilePath;

    private string? _MobileMapGroupLayerName;

    private int? _mobileMapIndex;

    private ICommand? _openMobileMapPathDialogCmd;

    private string? _portalItemId;

    private string? _portalPassword;
    private string? _portalUrl;
    private string? _portalUsername;

    private LayersManagerPluginProperties? _properties;

    /// <summary>
    /// Window bound to this view model; LoginImp reads the password from its PasswordBox, not from
    /// the PortalPassword field.
    /// </summary>
    private PortalWindow? _searchPortalMapsControl;

    private string? _searchText;

    private PortalItem? _selected;

    private ICommand? _setMobileMapCmd;

    private bool _showExpander;

    private bool _useMobilePackage;

    private bool _usePortalConfig;

    /// <summary>
    /// Layer configuration view model that is asked to refresh after a new portal map is handed to
    /// the map plugin.
    /// </summary>
    private LayerConfigurationViewModel? _viewModel;
    // Layers the last package load put straight into the map, taken out again before the next load.
    private readonly List<Layer> _mobileMapLayers = new();

    /// <summary>
    /// Cleared at the start of every LoadDataImp run and refilled only when a query succeeds, so
    /// after a failure it stays empty.
    /// </summary>
    public ObservableCollection<PortalItem> LoadedData { get; set; } = new ObservableCollection<PortalItem>();

    /// <summary>
    /// Gates LoadByItemCmd, LoadDataCmd and LoadSelectedItemCmd through their CanExecute. Only
    /// LoadDataCmd gets an explicit RaiseCanExecuteChanged here, and the cast builds that command
    /// first if it does not exist yet.
    /// </summary>
    public bool AuthorizedArcGis
    {
        get => _authorizedArcGis;
        set
        {
            _authorizedArcGis = value;
            PropertyChanged.Raise(() => AuthorizedArcGis);
            ((AsyncRelayCommand)LoadDataCmd).RaiseCanExecuteChanged();
            _logger.LogTrace("AuthorizedArcGis changed: {Authorized}", value);
        }
    }

    public ConfigurationType ConfigurationType
    {
        get => _configurationType;
        set
        {
            _configurationType = value;
            PropertyChanged.Raise(() => ConfigurationType);
            _properties!.ConfigurationType = value;
            _logger.LogTrace("ConfigurationType set to: {ConfigurationType}", value);
        }
    }

    public ICommand FixUrlCmd
    {
        get
            => _fixUrlCmd ?? (_fixUrlCmd = new RelayCommand(o =>
            {
                FixUrlImp();
            }, null));
    }

    /// <summary>
    /// Turning this on also marks the session authorized, because no token login is needed; turning
    /// it off leaves AuthorizedArcGis as it was. LoginCmd is enabled only while this is false.
    /// </summary>
    public bool IntegratedWindowsAuthentication
    {
        get => _integratedWindowsAuthentication;
        set
        {
            _integratedWindowsAuthentication = value;
            if (_integratedWindowsAuthentication) AuthorizedArcGis = value;
            PropertyChanged.Raise(() => IntegratedWindowsAuthentication);
            _properties!.IntegratedWindowsAuthentication = value;
            _logger.LogTrace("IntegratedWindowsAuthentication set to: {Iwa}", value);
        }
    }

    /// <summary>
    /// Choosing the public server forces integrated authentication on, which in turn sets
    /// AuthorizedArcGis. As a result the load commands become usable and LoginCmd is disabled
    /// without any sign-in. Setting this back to true does not undo either flag.
    /// </summary>
    public bool IsOwnServer
    {
        get => _isOwnServer;
        set
        {
            _isOwnServer = value;
            if (!IsOwnServer)
            {
                IntegratedWindowsAuthentication = true;
            }
            PropertyChanged.Raise(() => IsOwnServer);
            _logger.LogTrace("IsOwnServer set to: {IsOwn}", value);
        }
    }

    /// <summary>
    /// Enabled only while AuthorizedArcGis is true. The async lambda is fire-and-forget from the
    /// command's point of view, so errors are handled inside LoadByItemIdImp's own try block.
    /// </summary>
    public ICommand LoadByItemCmd
    {
        get
            => _loadByItemCmd ?? (_loadByItemCmd = new RelayCommand(
                   async o => { await LoadByItemIdImp(o); }, o => AuthorizedArcGis));
    }

    /// <summary>
    /// The only command built as AsyncRelayCommand, which is why the AuthorizedArcGis setter can
    /// cast it to raise CanExecuteChanged.
    /// </summary>
    public ICommand LoadDataCmd
    {
        get
            => _loadDataCmd ?? (_loadDataCmd = new AsyncRelayCommand(
                   async o => { await LoadDataImp(o); },
                   o => AuthorizedArcGis));
    }

    public ICommand LoadSelectedItemCmd
    {
        get
            => _loadSelectedItemCmd ?? (_loadSelectedItemCmd = new RelayCommand(
                   LoadSelectedItemImp, o => AuthorizedArcGis));
    }

    public ICommand LoginCmd
    {
        get
            => _loginCmd ?? (_loginCmd = new RelayCommand(
                   async o => { await LoginImp(o); }, o => !IntegratedWindowsAuthentication));
    }

    /// <summary>
    /// Each of the four mobile package setters writes into LocalMapConfig.MobileMapPackage and,
    /// through OnPropertyChanged, makes the map plugin raise its config-changed notification. None
    /// of them reloads the package; only SetMobileMapImp does that.
    /// </summary>
    public bool MobileMapEnabled
    {
        get => _mobileMapEnabled;
        set
        {
            _mobileMapEnabled = value;
            PropertyChanged.Raise(() => MobileMapEnabled);
            _properties!.LocalMapConfig.MobileMapPackage.Enabled = value;
            _logger.LogTrace("MobileMapEnabled set to: {Enabled}", value);
        }
    }

    public string? MobileMapFilePath
    {
        get => _mobileMapFilePath;
        set
        {
            _mobileMapFilePath = value;
            PropertyChanged.Raise(() => MobileMapFilePath);
            _properties!.LocalMapConfig.MobileMapPackage.FilePath = value;
            _logger.LogTrace("MobileMapFilePath set to: {Path}", value);
        }
    }

    public string? MobileMapGroupLayerName
    {
        get => _MobileMapGroupLayerName;
        set
        {
            _MobileMapGroupLayerName = value;
            PropertyChanged.Raise(() => MobileMapGroupLayerName);
            _properties!.LocalMapConfig.MobileMapPackage.GroupLayerName = value;
            _logger.LogTrace("MobileMapGroupLayerName set to: {Name}", value);
        }
    }

    /// <summary>
    /// A null index is treated as 0 when SetMobileMapImp picks the map from the package.
    /// </summary>
    public int? MobileMapIndex
    {
        get => _mobileMapIndex;
        set
        {
            _mobileMapIndex = value;
            PropertyChanged.Raise(() => MobileMapIndex);
            _properties!.LocalMapConfig.MobileMapPackage.Index = value;
            _logger.LogTrace("MobileMapIndex set to: {Index}", value);
        }
    }

    public ICommand OpenMobileMapPathDialogCmd
    {
        get
            => _openMobileMapPathDialogCmd ??= new RelayCommand(OpenMobileMapPathDialogImp);
    }

    public string? PortalItemId
    {
        get => _portalItemId;
        set
        {
            _portalItemId = value;
            PropertyChanged.Raise(() => PortalItemId);
            _properties!.PortalItemId = value;
            _logger.LogTrace("PortalItemId set to: {ItemId}", value);
        }
    }

    /// <summary>
    /// The false written here is only transient. Raising PropertyChanged runs OnPropertyChanged,
    /// which removes every stored credential and sets AuthorizedArcGis back to
    /// IntegratedWindowsAuthentication. With integrated authentication on, a password edit
    /// therefore ends with AuthorizedArcGis true.
    /// </summary>
    public string? PortalPassword
    {
        get => _portalPassword;
        set
        {
            _portalPassword = value;
            AuthorizedArcGis = false;
            PropertyChanged.Raise(() => PortalPassword);
            _properties!.PortalPassword = value;
            _logger.LogTrace("PortalPassword updated (value not logged)");
        }
    }

    public string? PortalUrl
    {
        get => _portalUrl;
        set
        {
            _portalUrl = value;
            PropertyChanged.Raise(() => PortalUrl);
            _properties!.PortalUrl = value;
            _logger.LogTrace("PortalUrl set to: {Url}", value);
        }
    }

    /// <summary>
    /// Same sequence as PortalPassword: authorization is briefly false, then reset to the
    /// integrated-authentication flag once OnPropertyChanged clears the credentials.
    /// </summary>
    public string? PortalUsername
    {
        get => _portalUsername;
        set
        {
            _portalUsername = value;
            AuthorizedArcGis = false;
            PropertyChanged.Raise(() => PortalUsername);
            _properties!.PortalUsername = value;
            _logger.LogTrace("PortalUsername set to: {Username}", value);
        }
    }

    /// <summary>
    /// Used only by the public-server search as the tag to match; it is not stored in the
    /// properties object.
    /// </summary>
    public string? SearchText
    {
        get => _searchText;
        set
        {
            _searchText = value;
            PropertyChanged.Raise(() => SearchText);
            _logger.LogTrace("SearchText set to: {SearchText}", value);
        }
    }

    /// <summary>
    /// Not persisted; LoadSelectedItemImp copies its ItemId into PortalItemId when the map is
    /// loaded.
    /// </summary>
    public PortalItem? Selected
    {
        get => _selected;
        set
        {
            _selected = value;
            PropertyChanged.Raise(() => Selected);
            _logger.LogDebug("Selected portal item changed: {ItemId} - {Title}", value?.ItemId, value?.Title);
        }
    }

    /// <summary>
    /// Enabled only when a non-blank path is set; SetMobileMapImp itself checks only for null.
    /// </summary>
    public ICommand SetMobileMapCmd
    {
        get
            => _setMobileMapCmd ??= new RelayCommand(SetMobileMapImp,
                o => !string.IsNullOrWhiteSpace(MobileMapFilePath));
    }

    public bool ShowExpander
    {
        get => _showExpander;
        set
        {
            _showExpander = value;
            PropertyChanged.Raise(() => ShowExpander);
            _logger.LogTrace("ShowExpander set to: {Show}", value);
        }
    }

    public SearchPortalMapsViewModel(IServiceProvider serviceProvider, ILogger<SearchPortalMapsViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        // Subscribing to its own event means every setter in the class routes through
        // OnPropertyChanged, including the ones run during OnImportsSatisfied.
        PropertyChanged += OnPropertyChanged!;
        _logger.LogTrace("SearchPortalMapsViewModel constructed");
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Resolves services, binds the window to this instance, and mirrors the password box into
    /// PortalPassword on every change. Order matters: _properties must be resolved before the
    /// password handler can fire, because the PortalPassword setter writes to it. The final call
    /// pulls the stored settings in once, before any later update events arrive.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _logger.LogDebug("OnImportsSatisfied started");
        // GetService returns null for an unregistered type, and the null-forgiving operators only
        // silence the compiler. A missing registration therefore shows up later as a
        // NullReferenceException; the debug line below records which services resolved.
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>()!;
        _viewModel = _serviceProvider.GetService<LayerConfigurationViewModel>()!;
        _searchPortalMapsControl = _serviceProvider.GetService<PortalWindow>()!;
        _logger.LogDebug("Services resolved. MapPlugin: {HasMapPlugin}, ViewModel: {HasVm}, PortalWindow: {HasWindow}", _mapPlugin != null, _viewModel != null, _searchPortalMapsControl != null);
        _searchPortalMapsControl.DataContext = this;
        _properties = _serviceProvider.GetService<LayersManagerPluginProperties>()!;
        _logger.LogDebug("Properties resolved: {HasProps}", _properties != null);
        // Runs before the handler below is attached, so this assignment does not feed back into
        // PortalPassword.
        _searchPortalMapsControl.PasswordBox.Password = PortalPassword;
        _searchPortalMapsControl.PasswordBox.PasswordChanged += (_, _) =>
            {
                PortalPassword = _searchPortalMapsControl.PasswordBox.Password;
                _logger.LogTrace("PasswordBox.PasswordChanged invoked (value not logged)");
            };
        // Later changes to the stored settings are pushed back into this view model through this
        // event.
        _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
        _properties_CommonPropertiesUpdated();
        _logger.LogDebug("OnImportsSatisfied finished");
    }

    /// <summary>
    /// Copies every stored setting into its matching property. Each assignment goes through its
    /// setter, so values are written straight back to _properties. The three credential fields each
    /// clear all credentials, and each mobile package field notifies the map plugin.
    /// </summary>
    private void _properties_CommonPropertiesUpdated()
    {
        _logger.LogTrace("Updating common properties from storage");
        PortalUrl = _properties!.PortalUrl;
        PortalUsername = _properties.PortalUsername;
        PortalPassword = _properties.PortalPassword;
        _searchPortalMapsControl!.PasswordBox.Password = _properties.PortalPassword;
        PortalItemId = _properties.PortalItemId;
        IntegratedWindowsAuthentication = _properties.IntegratedWindowsAuthentication;
        ConfigurationType = _properties.ConfigurationType;
        MobileMapEnabled = _properties.LocalMapConfig.MobileMapPackage.Enabled;
        MobileMapFilePath = _properties.LocalMapConfig.MobileMapPackage.FilePath;
        MobileMapIndex = _properties.LocalMapConfig.MobileMapPackage.Index;
        MobileMapGroupLayerName = _properties.LocalMapConfig.MobileMapPackage.GroupLayerName;
        _logger.LogTrace("Common properties updated");
    }

    private void FixUrlImp()
    {
        _logger.LogDebug("FixUrlImp invoked with PortalUrl: {Url}", PortalUrl);
        if (string.IsNullOrWhiteSpace(PortalUrl))
        {
            _logger.LogDebug("FixUrlImp skipped - PortalUrl is empty");
            return;
        }

        if (!PortalUrl.StartsWith("https://") && !PortalUrl.StartsWith("http://")) PortalUrl = "https://" + PortalUrl;

        // The search starts 3 characters past "://" so the scheme is skipped, and it ignores case.
        // The +7 below is the length of "/portal", so a path such as /portals is also matched and
        // cut back to /portal.
        var portalIndex = PortalUrl.IndexOf("/portal", PortalUrl.IndexOf("://", StringComparison.Ordinal) + 3, StringComparison.OrdinalIgnoreCase);
        if (portalIndex >= 0)
            PortalUrl = PortalUrl.Substring(0, portalIndex + 7);
        else
            PortalUrl = PortalUrl.TrimEnd('/') + "/portal";
        _logger.LogDebug("FixUrlImp finished with PortalUrl: {Url}", PortalUrl);
    }

    /// <summary>
    /// Looks up one item by the stored PortalItemId. It uses the configured portal in own-server
    /// mode and the default ArcGIS Online portal otherwise. A new Map built from the first hit
    /// becomes the active map, then the layer configuration is refreshed. The URL and id are read
    /// from _properties, which the setters keep equal to the bound properties.
    /// </summary>
    private async Task LoadByItemIdImp(object? obj)
    {
        _logger.LogTrace("LoadByItemIdImp invoked. IsOwnServer: {IsOwnServer}, PortalUrl: {Url}, ItemId: {ItemId}", IsOwnServer, _properties?.PortalUrl, _properties?.PortalItemId);
        try
        {
            ArcGISPortal portal;
            if (IsOwnServer)
                portal = await ArcGISPortal.CreateAsync(new Uri(_properties!.PortalUrl!));
            else
                portal = await ArcGISPortal.CreateAsync();

            var queryParams = PortalQueryParameters.CreateForItemsWithId(_properties!.PortalItemId!);

            var items = await portal.FindItemsAsync(queryParams);

            // An empty result shows the not-found message. Any exception, including a null or
            // malformed URL rejected by the Uri constructor, is caught below and shown with its
            // message.
            if (items.Results.Any())
            {
                var item = items.Results.FirstOrDefault();
                if (item != null)
                {
                    _logger.LogDebug("Portal item found: {ItemId} - {Title}", item.ItemId, item.Title);
                    // Unlike LoadSelectedItemImp, no load-status handler is attached to this map,
                    // and UpdateConfiguration is awaited here.
                    _mapPlugin!.SetMap(new Map(item));
                    await _viewModel!.UpdateConfiguration();
                }
            }
            else
            {
                _logger.LogDebug("No portal items found for ItemId: {ItemId}", _properties.PortalItemId);
                RadWindowHelper.ShowErrorMB("Nepovedlo se najít na serveru.", "Nenalezeno");
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while trying to get portal item by id {ItemId}", _properties?.PortalItemId);
            RadWindowHelper.ShowErrorMB($"Nepovedlo se načíst.\n - {e.Message}", "Chyba");
        }
    }

    /// <summary>
    /// Fills LoadedData from one of three sources chosen by mode. Off the own server it runs a
    /// public tag search. With integrated authentication it reads the signed-in user's content,
    /// falling back to an organization-wide web map query when the portal has no user. With token
    /// login it signs in if needed and then reads the user's content. From user content only items
    /// of type WebMap are kept.
    /// </summary>
    private async Task LoadDataImp(object? obj)
    {
        _logger.LogTrace("LoadDataImp invoked. IsOwnServer: {IsOwnServer}, IWA: {IWA}, SearchText: {Search}", IsOwnServer, IntegratedWindowsAuthentication, SearchText);
        LoadedData.Clear();
        try
        {
            IEnumerable<PortalItem>? mapItems = null;
            ArcGISPortal portal;
            if (!IsOwnServer)
            {
                portal = await ArcGISPortal.CreateAsync();
                // Example: SearchText roads yields tags:"roads" access:public followed by the web
                // map type filter. A null SearchText leaves the quotes empty. The 50 below caps
                // the result page, and no further pages are requested.
                var queryString = "tags:\"" + SearchText + "\" access:public type: (\"web map\" NOT \"web mapping application\")";
                _logger.LogDebug("Executing public portal query: {Query}", queryString);

                // ReSharper disable once UseObjectOrCollectionInitializer
                var queryParams = new PortalQueryParameters(queryString, 50);

                var queryResult = await portal.FindItemsAsync(queryParams);
                mapItems = queryResult.Results;
                _logger.LogDebug("Public portal query returned {Count} items", mapItems?.Count());
            }
            else if (IntegratedWindowsAuthentication)
            {
                portal = await ArcGISPortal.CreateAsync(new Uri(PortalUrl!));

                var items = portal.User != null ? await portal.User.GetContentAsync() : null;
                if (items != null)
                {
                    // Concat builds a lazy chain, so the Count calls in the log lines enumerate it
                    // and the final foreach enumerates it again. Only folders listed at the root
                    // are visited, one level deep.
                    mapItems = items.Items.Where(item => item.Type == PortalItemType.WebMap);
                    _logger.LogDebug("IWA user content root returned {Count} web maps", mapItems?.Count());

                    foreach (var folder in items.Folders)
                    {
                        var folderItems = await portal.User!.GetContentAsync(folder.FolderId);
                        mapItems = mapItems!.Concat(folderItems.Where(item => item.Type == PortalItemType.WebMap));
                    }
                    _logger.LogDebug("IWA including folders returned total {Count} web maps", mapItems?.Count());
                }
                else
                {
                    var queryString = "type: (\"web map\" NOT \"web mapping application\")";
                    _logger.LogDebug("IWA fallback org query: {Query}", queryString);

                    // ReSharper disable once UseObjectOrCollectionInitializer
                    var queryParams = new PortalQueryParameters(queryString, 50);

                    var queryResult = await portal.FindItemsAsync(queryParams);
                    mapItems = queryResult.Results;
                    _logger.LogDebug("IWA fallback query returned {Count} items", mapItems?.Count());
                }
            }
            else
            {
                // If the login fails, a warning is shown but the method still creates the portal.
                // When that portal has no user, the else branch below only logs and LoadedData
                // stays empty.
                if (!AuthorizedArcGis)
                {
                    _logger.LogTrace("User not authorized, invoking LoginImp before loading data");
                    await LoginImp(null);
                    if (!AuthorizedArcGis)
                    {
                        _logger.LogError("Login failed, cannot load data from portal");
                        RadWindowHelper.ShowWarningMB("Nepodařilo se přihlásit.", "Chyba");
                    }
                }

                portal = await ArcGISPortal.CreateAsync(new Uri(PortalUrl!));

                var items = portal.User != null ? await portal.User.GetContentAsync() : null;
                if (items != null)
                {
                    mapItems = items.Items.Where(item => item.Type == PortalItemType.WebMap);
                    _logger.LogDebug("User content root returned {Count} web maps", mapItems?.Count());

                    foreach (var folder in items.Folders)
                    {
                        var folderItems = await portal.User!.GetContentAsync(folder.FolderId);
                        mapItems = mapItems!.Concat(folderItems.Where(item => item.Type == PortalItemType.WebMap));
                    }
                    _logger.LogDebug("Including folders returned total {Count} web maps", mapItems?.Count());
                }
                else
                {
                    _logger.LogTrace("User content is null");
                }
            }

            // mapItems stays null when no branch produced results, leaving LoadedData empty.
            if (mapItems != null)
            {
                foreach (var mapItem in mapItems)
                {
                    LoadedData.Add(mapItem);
                }
                _logger.LogDebug("LoadedData filled with {Count} items", LoadedData.Count);
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Failed to load data from portal");
            RadWindowHelper.ShowErrorMB($"Nepovedlo se načíst data z portálu.\n - {e.Message}", "Chyba");
        }
    }

    /// <summary>
    /// PortalItemId is updated before the null check, so with no selection it is set to null and
    /// stored that way. The map gets a load-status handler for logging. UpdateConfiguration is
    /// called without await, so this method returns before the configuration refresh finishes.
    /// </summary>
    private void LoadSelectedItemImp(object? obj)
    {
        PortalItemId = Selected?.ItemId;
        var selectedItem = Selected;
        if (selectedItem is null)
        {
            _logger.LogTrace("LoadSelectedItemImp invoked but no item is selected");
            return;
        }
        _logger.LogDebug("LoadSelectedItemImp loading map from selected item: {ItemId} - {Title}", selectedItem.ItemId, selectedItem.Title);
        // ReSharper disable once UseObjectOrCollectionInitializer
        var portalMap = new Map(selectedItem);
        portalMap.LoadStatusChanged += WebMapLoadStatusChanged;
        _mapPlugin!.SetMap(portalMap);
        _viewModel!.UpdateConfiguration();
    }

    /// <summary>
    /// Requests a token credential for PortalUrl using the trimmed user name and the password box
    /// contents. It registers the credential with the runtime's AuthenticationManager for later
    /// requests and only then marks the session authorized. On failure a warning is shown and
    /// AuthorizedArcGis keeps its current value.
    /// </summary>
    private async Task LoginImp(object? obj)
    {
        _logger.LogTrace("LoginImp invoked for user: {Username} at {Url}", PortalUsername, PortalUrl);
        try
        {
            _loginTaskCompletionSource = new TaskCompletionSource<Credential?>();
            var credential = await AccessTokenCredential.CreateAsync(new Uri(PortalUrl!), PortalUsername!.Trim(),
                _searchPortalMapsControl!.PasswordBox.Password);
            _loginTaskCompletionSource.TrySetResult(credential);
            AuthenticationManager.Current.AddCredential(credential);
            AuthorizedArcGis = true;
            _logger.LogDebug("Login successful for user: {Username}", PortalUsername);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Failed to obtain token for user: {Username}", PortalUsername);
            RadWindowHelper.ShowWarningMB($"Nepodařilo se získat token.\n - {e.Message}", "Chyba");
        }
    }

    /// <summary>
    /// Handles this class's own notifications. Mobile package fields only ask the map plugin to
    /// announce a config change. Credential fields remove every credential in
    /// AuthenticationManager, not just the one for this portal, and set AuthorizedArcGis to the
    /// integrated-authentication flag, matching what that flag's setter grants.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(MobileMapFilePath) || e.PropertyName == nameof(MobileMapIndex) ||
            e.PropertyName == nameof(MobileMapGroupLayerName) || e.PropertyName == nameof(MobileMapEnabled))
        {
            _logger.LogTrace("Mobile map config changed: FilePath={Path}, Index={Index}, GroupName={Group}, Enabled={Enabled}", MobileMapFilePath, MobileMapIndex, MobileMapGroupLayerName, MobileMapEnabled);
            _mapPlugin!.InvokeMapConfigChanged();
        }

        if (e.PropertyName == nameof(PortalUrl) || e.PropertyName == nameof(PortalPassword) ||
            e.PropertyName == nameof(PortalUsername))
        {
            _logger.LogTrace("Portal credential-related property changed: {Property}. Clearing credentials.", e.PropertyName);
            AuthorizedArcGis = IntegratedWindowsAuthentication;
            AuthenticationManager.Current.RemoveAllCredentials();
        }
    }

    /// <summary>
    /// Only a confirmed dialog, where ShowDialog returns true, changes MobileMapFilePath. Picking a
    /// file stores the path but does not load the package.
    /// </summary>
    private void OpenMobileMapPathDialogImp(object? parameter)
    {
        _logger.LogTrace("OpenMobileMapPathDialogImp invoked");
        var openFileDialog = new OpenFileDialog
        {
            Filter = "Mobilní mapový balíček (*.mmpk)|*.mmpk|Všechny soubory (*.*)|*.*",
            Title = "Vyberte mobilní mapový balíček"
        };
        var result = openFileDialog.ShowDialog();
        _logger.LogTrace("OpenFileDialog result: {Result}", result);
        if (result == true)
        {
            var filePath = openFileDialog.FileName;
            MobileMapFilePath = filePath;
        }
    }

    /// <summary>
    /// Attached only to maps created in LoadSelectedItemImp, which is why sender can be cast to
    /// Map. It only logs; a failed load is not reported to the user here.
    /// </summary>
    private void WebMapLoadStatusChanged(object? sender, LoadStatusEventArgs e)
    {
        if (e.Status == Esri.ArcGISRuntime.LoadStatus.FailedToLoad)
        {
            var err = ((Map)sender!).LoadError;
            _logger.LogError(err, "Web map failed to load: {Message}", err?.Message);
        }
        else
        {
            _logger.LogTrace("WebMapLoadStatusChanged: {Status}", e.Status);
        }
    }

    /// <summary>
    /// Applies a whole package configuration and loads it right away. Each of the four setters
    /// writes to _properties and notifies the map plugin before SetMobileMapImp runs. Because
    /// SetMobileMapImp is async void, this method returns as soon as the first await inside it
    /// yields.
    /// </summary>
    public void SetMobileMapConfig(MobileMapPackageConfiguration mobileMapPackage)
    {
        _logger.LogDebug("SetMobileMapConfig invoked: FilePath={Path}, Index={Index}, Enabled={Enabled}, Group={Group}", mobileMapPackage.FilePath, mobileMapPackage.Index, mobileMapPackage.Enabled, mobileMapPackage.GroupLayerName);
        MobileMapFilePath = mobileMapPackage.FilePath;
        MobileMapIndex = mobileMapPackage.Index;
        MobileMapEnabled = mobileMapPackage.Enabled;
        MobileMapGroupLayerName = mobileMapPackage.GroupLayerName;
        SetMobileMapImp(null);
    }

    /// <summary>
    /// Opens and loads the package at MobileMapFilePath and picks the map at MobileMapIndex. Its
    /// layers move into the current map: into the shared group layer when one exists or can be
    /// created from MobileMapGroupLayerName, otherwise registered directly and remembered in
    /// _mobileMapLayers. As async void it cannot be awaited, and failures surface only through the
    /// catch block's log and message.
    /// </summary>
    public async void SetMobileMapImp(object? parameter)
    {
        _logger.LogTrace("SetMobileMapImp invoked with FilePath={Path}, Index={Index}, GroupName={Group}", MobileMapFilePath, MobileMapIndex, MobileMapGroupLayerName);
        if (MobileMapFilePath != null)
        {
            try
            {
                // Resolved again here instead of using _mapPlugin. The group-layer calls below use
                // the field, while the direct registrations and removals use this local.
                var mapPlugin = _serviceProvider.GetService<IMapPlugin>();
                var mobilePackage = await MobileMapPackage.OpenAsync(MobileMapFilePath);
                await mobilePackage.LoadAsync();
                var mobileMapPackageIndex = MobileMapIndex.GetValueOrDefault();
                var groupLayer = _mapPlugin!.GetGroupLayer(MobileMapPackageGroupLayerId);
                // A group is created only for a non-blank name; with a blank name the layers go
                // straight into the map. An existing group is renamed to the current name, even
                // when that name is now blank or null.
                if (groupLayer == null)
                {
                    if (!string.IsNullOrWhiteSpace(MobileMapGroupLayerName?.Trim()))
                    {
                        groupLayer = new GroupLayer
                        {
                            Id = MobileMapPackageGroupLayerId,
                            Name = MobileMapGroupLayerName,
                        };
                        _mapPlugin.RegisterLayer(groupLayer);
                        _logger.LogDebug("Created and registered group layer: {Name} ({Id})", groupLayer.Name, groupLayer.Id);
                    }
                }
                else
                {
                    groupLayer.Name = MobileMapGroupLayerName;
                    _logger.LogDebug("Updated group layer name to: {Name}", groupLayer.Name);
                }

                // Example: a package with 2 maps accepts index 0 or 1. Index 2 or a negative index
                // only logs an error and leaves the current map untouched.
                if (mobileMapPackageIndex >= 0 && mobileMapPackageIndex < mobilePackage.Maps.Count)
                {
                    // Content from the previous load is removed first: the group's children, and
                    // any layers the last load registered directly. Each tracked layer is removed
                    // from both operational and base layers, since either collection may hold it.
                    groupLayer?.Layers.Clear();
                    _mobileMapLayers.ForEach(layer =>
                    {
                        mapPlugin!.MapView.Map?.OperationalLayers.Remove(layer);
                        mapPlugin.MapView.Map?.Basemap?.BaseLayers.Remove(layer);
                    });
                    _mobileMapLayers.Clear();
                    // ToList copies the collection, so layers can be removed from the package map
                    // while looping. Each layer is detached from its package map before it is
                    // added elsewhere.
                    foreach (var layer in mobilePackage.Maps[mobileMapPackageIndex].OperationalLayers.ToList())
                    {
                        mobilePackage.Maps[mobileMapPackageIndex].OperationalLayers.Remove(layer);
                        if (groupLayer == null)
                        {
                            mapPlugin!.RegisterLayer(layer);
                            _mobileMapLayers.Add(layer);
                        }
                        else
                            groupLayer.Layers.Add(layer);
                    }

                    // When a group layer is present, base layers are detached from the package map
                    // but not added to the group or to the basemap.
                    foreach (var layer in mobilePackage.Maps[mobileMapPackageIndex].Basemap.BaseLayers.ToList())
                    {
                        mobilePackage.Maps[mobileMapPackageIndex].Basemap.BaseLayers.Remove(layer);
                        if (groupLayer == null)
                        {
                            mapPlugin!.RegisterBasemapLayer(layer);
                            _mobileMapLayers.Add(layer);
                        }
                    }
                    _logger.LogDebug("Mobile map layers registered from package. Index: {Index}", mobileMapPackageIndex);
                }
                else
                {
                    _logger.LogError("Invalid MobileMapIndex: {Index}. Package maps count: {Count}", mobileMapPackageIndex, mobilePackage.Maps.Count);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to set mobile map from package: {Path}", MobileMapFilePath);
                RadWindowHelper.ShowErrorMB($"Nepovedlo se načíst mobilní mapový balíček.\n - {e.Message}", "Chyba");
            }
        }
        else
        {
            _logger.LogTrace("SetMobileMapImp skipped: MobileMapFilePath is null");
        }
    }
}

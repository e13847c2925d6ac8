/*
 * Drives an admin window for configuring address locators: it lets the user edit the shared
 * properties' lists of find-address sources and reverse-geocode sources. OnImportsSatisfied
 * resolves the services, builds the two tabs bound to this object and subscribes to list changes.
 * Initialized depends on _properties, which only OnImportsSatisfied sets, so it has to run after
 * it. The CreateFindAddress overloads and CreateReverseGeocode build a source from form input, a
 * database table, an ArcGIS service or layer, or a JSON layer, and append it to a list. Collection
 * and item change handlers then notify the properties saver. FindAddressToVisibility shows
 * controls only for listed locator profiles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.AdminSpatialInfoPlugin.Windows;
using WELNEVEL.CatalogModel.Model;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.JSON;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.SpatialInfoPlugin;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;

namespace WELNEVEL.AdminSpatialInfoPlugin
{
    // ReSharper disable once UnusedType.Global
    public class AdminSpatialInfoPlugin : SinglePlugin, INotifyPropertyChanged
    {
        private readonly ILogger<AdminSpatialInfoPlugin> _logger;
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<FindAddressConfigurationTab> _findAddressConfigurationTabLogger;
        /// <summary>
        /// When no saver is registered this stays null, and CollectionChanged and
        /// item_PropertyChanged then return without saving anything.
        /// </summary>
        private ICommonPropertiesSaver? _commonPropertiesSaver;
        private ConfigurationWindow? _configurationWindow;
        private FindAddressConfigurationTab? _findAddressConfigurationTab;
        private IInfoLayers? _infoLayers;
        private IMapBookmark? _mapBookmark;
        private SpatialInfoPluginProperties? _properties;
        private ICommand? _removeFindAddressCmd;
        private ICommand? _removeReverseGeocodeCmd;
        private ICommand? _renameCmd;
        private RenameWindow? _renameWindow;
        private ReverseGeocodeConfigurationTab? _reverseGeocodeConfigurationTab;
        private ICommand? _rewriteInfoToContextCmd;
        /// <summary>
        /// The setter also rewrites the IsUsed flags of InfoLayersCollection, so assigning the
        /// field directly skips that step.
        /// </summary>
        private FindAddress? _selectedFindAddress;
        private ReverseGeocode? _selectedReverseGeocode;
        private ICommand? _showRenameWindowCmd;


        // ReSharper disable once UnusedMember.Global
        public AdminSpatialInfoPlugin(IServiceProvider serviceProvider, ILogger<AdminSpatialInfoPlugin> logger, ILogger<FindAddressConfigurationTab> findAddressConfigurationTabLogger)
        {
            // Only dependencies are stored here; every other service is resolved later in
            // OnImportsSatisfied.
            _serviceProvider = serviceProvider;
            _logger = logger;
            _findAddressConfigurationTabLogger = findAddressConfigurationTabLogger;
        }

        public ConfigurationWindow? ConfigurationWindow => _configurationWindow;
        /// <summary>
        /// Created in OnImportsSatisfied and refilled on InfoLayersChanged; the SelectedFindAddress
        /// setter iterates it.
        /// </summary>
        public ObservableCollection<InfoLayer>? InfoLayersCollection { get; private set; }
        public SpatialInfoPluginProperties? Properties => _properties;

        /// <summary>
        /// Ignores parameters that are not a FindAddress; the removal raises CollectionChanged,
        /// which marks the properties as changed.
        /// </summary>
        public ICommand RemoveFindAddressCmd => _removeFindAddressCmd ??= new RelayCommand(
            p =>
            {
                if (p == null || !(p is FindAddress))
                    return;
                var p1 = p as FindAddress;
                _properties.FindAddresses.Remove(p1);
            });

        public ICommand RemoveReverseGeocodeCmd => _removeReverseGeocodeCmd ??= new RelayCommand(
            p =>
            {
                if (p == null || !(p is ReverseGeocode))
                    return;
                var p1 = p as ReverseGeocode;
                _properties.ReverseGeocodes.Remove(p1);
            });

        /// <summary>
        /// Enabled only for a non-empty string. The name goes to whichever selection is non-null,
        /// and ShowRenameWindowCmd clears the other selection, so one item is renamed.
        /// </summary>
        public ICommand RenameCmd => _renameCmd ??= new RelayCommand(
            p =>
            {
                if (SelectedFindAddress != null)
                    SelectedFindAddress.DisplayName = p as string;
                if (SelectedReverseGeocode != null)
                    SelectedReverseGeocode.DisplayName = p as string;
            }, p => !string.IsNullOrEmpty(p as string));

        /// <summary>
        /// Enabled only when an IMapBookmark was resolved. After the user confirms, the reverse
        /// geocode's Uuid and IsUse are pushed to all contexts; any other parameter type does
        /// nothing.
        /// </summary>
        public ICommand RewriteInfoToContextCmd => _rewriteInfoToContextCmd ??= new RelayCommand(
            p =>
            {
                if (MessageBoxHelper.ShowQuestionMB("Propsat nastavení aktivity do všech kontextů a záložek?",
                    "Propsat nastavení"))
                {
                    var reverseGeocode = p as ReverseGeocode;
                    if (reverseGeocode != null)
                    {
                        _mapBookmark.RewriteSpatialInfoToAllContexts(reverseGeocode.Uuid, reverseGeocode.IsUse);
                    }
                }
            }, _ => _mapBookmark != null);

        public FindAddress? SelectedFindAddress
        {
            get => _selectedFindAddress;
            set
            {
                _selectedFindAddress = value;
                // Coordinate-based sources skip the sync, so the flags keep their earlier values.
                // Example: for InfoLayersIDs containing "3", the layer with ID "3" gets IsUsed
                // true and every other layer gets false.
                if (value != null && !value.IsCoords)
                {
                    foreach (var il in InfoLayersCollection)
                    {
                        il.IsUsed = value.InfoLayersIDs.Contains(il.ID);
                        il.IsUsedRowDetail = value.RowDetailInfoLayerIds.Contains(il.ID);
                    }
                }

                PropertyChanged.Raise(() => SelectedFindAddress);
            }
        }

        public ReverseGeocode? SelectedReverseGeocode
        {
            get => _selectedReverseGeocode;
            set
            {
                _selectedReverseGeocode = value;
                PropertyChanged.Raise(() => SelectedReverseGeocode);
            }
        }

        public ICommand ShowRenameWindowCmd => _showRenameWindowCmd ??= new RelayCommand(
            p =>
            {
                string? displayName = null;
                // Setting the selection here tells RenameCmd which item the dialog renames.
                if (p is FindAddress)
                {
                    SelectedFindAddress = p as FindAddress;
                    SelectedReverseGeocode = null;
                    displayName = SelectedFindAddress.DisplayName;
                }
                else if (p is ReverseGeocode)
                {
                    SelectedReverseGeocode = p as ReverseGeocode;
                    SelectedFindAddress = null;
                    displayName = SelectedReverseGeocode.DisplayName;
                }

                if (displayName != null)
                {
                    // Owner is the window hosting the configuration window, so the dialog stays
                    // above it; ShowDialog blocks until the dialog closes.
                    _renameWindow =
                        new RenameWindow(this, displayName) { Owner = Window.GetWindow(_configurationWindow) };
                    _renameWindow.ShowDialog();
                }
            });

        public override string Title => "Administrace lokátorů";
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Lists the map layers, by the id that the info layers identify them with, for the
        /// info-layer assignment; the selected source's flags are set again on the new list.
        /// </summary>
        private void _infoLayers_InfoLayersChanged(object? sender, EventArgs e)
        {
            InfoLayersCollection!.Clear();
            // Without a map plugin, map view or map, the sequence is empty and the list stays
            // empty.
            foreach (var layer in _serviceProvider.GetService<WELNEVEL.GisCore.PluginInterfaces.Map.IMapPlugin>()?.MapView?.Map?.AllLayers ?? [])
                InfoLayersCollection.Add(new InfoLayer { ID = layer.Id, Name = layer.Name });
            // Assigning through the setter reapplies the selected source's flags to the new
            // InfoLayer objects and raises the change.
            SelectedFindAddress = _selectedFindAddress;
        }

        private void _properties_CommonPropertiesUpdated()
        {
            // Rebinds both trees to the current lists and forces a layout pass, then subscribes
            // the lists and their items to the save handlers.
            _findAddressConfigurationTab.FindAddressTreeView.ItemsSource = _properties.FindAddresses;
            _findAddressConfigurationTab.FindAddressTreeView.UpdateLayout();
            _reverseGeocodeConfigurationTab.ReverseGeocodeTreeView.ItemsSource = _properties.ReverseGeocodes;
            _reverseGeocodeConfigurationTab.ReverseGeocodeTreeView.UpdateLayout();

            _properties.FindAddresses.CollectionChanged += CollectionChanged;
            _properties.ReverseGeocodes.CollectionChanged += CollectionChanged;

            // Each existing find address gets two handlers: item_PropertyChanged saves changes,
            // and AddressOnPropertyChanged refreshes the tree. Each existing reverse geocode gets
            // item_PropertyChanged only, so edits to its properties are saved as well.
            foreach (var item in _properties.FindAddresses)
            {
                item.PropertyChanged += this.item_PropertyChanged;
            }

            foreach (var item in _properties.ReverseGeocodes)
            {
                item.PropertyChanged += this.item_PropertyChanged;
            }
            
            foreach (var item in _properties.FindAddresses)
            {
                item.PropertyChanged += AddressOnPropertyChanged;
            }
        }

        private void AddressOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Clearing the tree selection and setting it back makes the selection-dependent
            // content refresh after the locator profile changes.
            if (e.PropertyName == "LocatorProfile")
            {
                object? selectedItem = _findAddressConfigurationTab.FindAddressTreeView.SelectedItem;
                _findAddressConfigurationTab.FindAddressTreeView.SelectedItem = null;
                _findAddressConfigurationTab.FindAddressTreeView.SelectedItem = selectedItem;
            }
        }

        private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Without a saver, nothing is saved and the added items are not subscribed.
            if (_commonPropertiesSaver == null)
                return;

            _commonPropertiesSaver.PropertiesChanged();

            if (e.NewItems != null)
            {
                // Every added item must implement INotifyPropertyChanged, because the loop casts
                // each one.
                foreach (INotifyPropertyChanged item in e.NewItems)
                {
                    item.PropertyChanged += this.item_PropertyChanged;
                }
            }
        }

        private void InicializeWindows()
        {
            // The window's bindings resolve the commands and properties of this plugin through
            // this DataContext.
            _configurationWindow.DataContext = this;

            _findAddressConfigurationTab = new FindAddressConfigurationTab(this, _properties, _findAddressConfigurationTabLogger);
            _reverseGeocodeConfigurationTab = new ReverseGeocodeConfigurationTab(this, _properties);
            
            _configurationWindow.TabControl.Items.Add(new RadTabItem()
                { Header = "Vyhledávání (geokódování)", Content = _findAddressConfigurationTab });
            _configurationWindow.TabControl.Items.Add(new
                RadTabItem()
                { Header = "Reverzní geokódování", Content = _reverseGeocodeConfigurationTab });
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Uses reflection to find the property named in the event on the sender's runtime
            // type. Changes to properties marked JsonIgnore are not saved.
            if (_commonPropertiesSaver == null || sender.GetType().GetProperty(e.PropertyName)
                    .GetCustomAttributes(typeof(Newtonsoft.Json.JsonIgnoreAttribute), false).Length != 0)
                return;

            _commonPropertiesSaver.PropertiesChanged();
        }

        public override void ContentRendered()
        {
        }

        /// <summary>
        /// The source is added before CreateLocator is awaited, so CollectionChanged subscribes it
        /// for saving before the locator exists. The tree-refresh handler is attached after the
        /// await.
        /// </summary>
        public async Task CreateFindAddress(string displayName, string url, List<string> addressFields,
            string description, string singleLineAddressField, List<string> candidateFields, string getTokenUrl,
            System.Net.NetworkCredential networkCredential)
        {
            var findAddress =
                new FindAddress(url, getTokenUrl, networkCredential)
                {
                    DisplayName = displayName,
                    AddressFields = addressFields,
                    Description = description,
                    SingleLineAddressField = singleLineAddressField,
                    CandidateFields = candidateFields
                };

            _properties.FindAddresses.Add(findAddress);

            await findAddress.CreateLocator();
            findAddress.PropertyChanged += AddressOnPropertyChanged;
        }

        /// <summary>
        /// Columns come from the argument when it is non-empty; otherwise they are read from the
        /// table. That await runs while the object is being built, before it is added, and no
        /// locator is created.
        /// </summary>
        public async Task CreateFindAddress(
            string displayName, string connectionString, string tableName, string x, string y, SQLDBType sqlDbType, EPSGCodes epsgCodes, List<string> columns)
        {
            var findAddress =
                new FindAddress(string.Empty, null, null)
                {
                    DisplayName = displayName,
                    ConnectionString = connectionString,
                    TableName = tableName,
                    XAttribute = x,
                    YAttribute = y,
                    SqlDbType = sqlDbType,
                    EpsgCodes = epsgCodes,
                    LocatorProfile = LocatorProfile.DbTable,
                    Columns = columns != null && columns.Any() ? columns : await LayersManagerPlugin.DBLayers.DBLayerLoader.GetColumnsForTable(connectionString, tableName, sqlDbType)
                };

            _properties.FindAddresses.Add(findAddress);

            findAddress.PropertyChanged += AddressOnPropertyChanged;
        }

        /// <summary>
        /// AllLayerIds holds the id of every service item. Sublayers are built only for items of
        /// type ArcGISServerMapServerLayer, with attributes formatted as "Name (Alias)", for
        /// example "street (Street)".
        /// </summary>
        public async Task CreateFindAddress(ArcGISServerService mapServer)
        {
            var findAddress =
                new FindAddress(mapServer.Url, mapServer.GetTokenUrl, mapServer.NetworkCredential)
                {
                    DisplayName = mapServer.Name,
                    Description = mapServer.Description,
                    LocatorProfile = LocatorProfile.MapService,
                    AllLayerIds = mapServer.Items.Select(serverLayer => new { serverLayer, id = serverLayer.Id }).Select(d => d.id).ToList(),
                    FulltextLayer = false
                };

            if (mapServer.Items.Any(x => x is ArcGISServerMapServerLayer))
            {
                foreach (ArcGISServerMapServerLayer serverLayer in mapServer.Items.OfType<ArcGISServerMapServerLayer>())
                {
                    findAddress.SubLayers.Add(new MapServiceSubLayer()
                    {
                        Id = serverLayer.Id,
                        Name = serverLayer.Name,
                        Attributes = serverLayer.Attributes.Select(x => $"{x.Name} ({x.Alias})").ToList()
                    });
                }
            }

            _properties.FindAddresses.Add(findAddress);
            // Added first, then the find task is created, then the tree-refresh handler is
            // attached, in the same order as the other overloads.
            await findAddress.CreateFindTask();
            findAddress.PropertyChanged += AddressOnPropertyChanged;
        }

        public async Task CreateFindAddress(ArcGISServerMapServerLayer mapServer)
        {
            var findAddress =
                new FindAddress(mapServer.Url, mapServer.GetTokenUrl, mapServer.NetworkCredentials)
                {
                    DisplayName = mapServer.Name,
                    Description = mapServer.Description,
                    LocatorProfile = LocatorProfile.MapService,
                    TableName = mapServer.Name,
                    Columns = new List<string>(),
                    AddressFields = new List<string>()
                };
            
            // The sublayer id is the last URL segment: a URL ending in "/MapServer/4" gives "4".
            MapServiceSubLayer subLayer = new()
            {
                Id =  mapServer.Url.Split('/').Last(),
                Name = mapServer.Name,
                Attributes = new List<string>()
            };
            
            findAddress.SubLayers.Add(subLayer);
            // Each attribute adds three entries: the formatted text to Columns and to the
            // sublayer, and the raw name to AddressFields, with "" in place of a null name.
            mapServer.Attributes.ForEach(attribute =>
            {
                findAddress.Columns.Add($"{attribute.Name} ({attribute.Alias})");
                findAddress.AddressFields.Add(attribute.Name ?? "");
                subLayer?.Attributes.Add($"{attribute.Name} ({attribute.Alias})");
            });

            _properties.FindAddresses.Add(findAddress);
            await findAddress.CreateQueryTask();
            findAddress.PropertyChanged += AddressOnPropertyChanged;
        }

        /// <summary>
        /// Synchronous: no locator or task is created, and only the URL and attribute names are
        /// copied from the layer.
        /// </summary>
        public void CreateFindAddress(JSONLayer jsonLayer)
        {
            var findAddress =
                new FindAddress(jsonLayer.URL, null, null)
                {
                    DisplayName = jsonLayer.Name,
                    LocatorProfile = LocatorProfile.Json,
                    TableName = jsonLayer.Name,
                    Columns = new List<string>(),
                    XAttribute = jsonLayer.XAttribute,
                    YAttribute = jsonLayer.YAttribute,
                    ItemsAttribute = jsonLayer.ItemsAttribute,
                    PositionAttribute = jsonLayer.PositionAttribute
                };

            _properties.FindAddresses.Add(findAddress);
            findAddress.PropertyChanged += AddressOnPropertyChanged;
        }

        /// <summary>
        /// DisplayAddressFields starts with "-", followed by every address field, so ["a","b"]
        /// gives ["-","a","b"]. No tree-refresh handler is attached.
        /// </summary>
        public async Task CreateReverseGeocode(string displayName, string url, List<string> addressFields,
            List<string> candidateFields, string getTokenUrl, System.Net.NetworkCredential networkCredential)
        {
            var reverseGeocode =
                new ReverseGeocode(url, getTokenUrl, networkCredential)
                {
                    DisplayName = displayName,
                    AddressFields = addressFields,
                    DisplayAddressFields = new ObservableCollection<string>() { "-" },
                    CandidateFields = candidateFields
                };

            addressFields.ForEach(s => reverseGeocode.DisplayAddressFields.Add(s));
            _properties.ReverseGeocodes.Add(reverseGeocode);

            await reverseGeocode.CreateLocator();
        }

        public override void Initialized()
        {
            // Reacting to CommonPropertiesUpdated rebinds the trees whenever the properties report
            // an update.
            _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
        }

        public override void OnImportsSatisfied()
        {
            // GetService returns null for unregistered services. The window and properties are
            // dereferenced below without a check, so both must be registered.
            _commonPropertiesSaver = _serviceProvider.GetService<ICommonPropertiesSaver>();
            _configurationWindow = _serviceProvider.GetService<ConfigurationWindow>();
            _infoLayers = _serviceProvider.GetService<IInfoLayers>();
            _mapBookmark = _serviceProvider.GetService<IMapBookmark>();
            _properties = _serviceProvider.GetService<SpatialInfoPluginProperties>();

            // Created before InicializeWindows builds the tabs that take this object.
            InfoLayersCollection = new ObservableCollection<InfoLayer>();
            InicializeWindows();

            if (_infoLayers != null)
            {
                _infoLayers.InfoLayersChanged += _infoLayers_InfoLayersChanged;
            }

            // These subscriptions save list changes from the start;
            // _properties_CommonPropertiesUpdated subscribes the items later.
            _properties.FindAddresses.CollectionChanged += CollectionChanged;
            _properties.ReverseGeocodes.CollectionChanged += CollectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// The converter parameter is a semicolon-separated list of profile names. Example:
    /// "DbTable;Json" makes the control visible for those two profiles, and a value that is not a
    /// FindAddress collapses it.
    /// </summary>
    public class FindAddressToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
	        var parametryViditelnosti = ((string) parameter).Split(';');
            var findAddress = value as FindAddress;
            return parametryViditelnosti.Contains(findAddress?.LocatorProfile.ToString()) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion works one way only, so bindings using this converter must not write back.
            throw new NotImplementedException();
        }
    }
}

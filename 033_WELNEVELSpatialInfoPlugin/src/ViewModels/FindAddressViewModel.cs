/*
 * Runs the address search panel. Changing the search text, a scope flag or a prefix option fires a
 * throttle timer that runs DoFind. DoFind clears the list and queries each enabled FindAddress
 * source by kind: geocoding locators, database, map-server query and find, system data
 * collections, JSON files and fulltext layers. Each source decrements the shared _taskCount once
 * when it ends, and IsBusy clears only after the last one. Results go into FindAddressResults, are
 * sorted by source index and score through FindAddressResultsView, then renumbered and drawn as
 * map points by RefreshResultView. OnImportsSatisfied must run first, because it resolves the
 * services and creates the timers and collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.EsriUtils.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Models;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.SpatialInfoPlugin.DAO;
using WELNEVEL.SpatialInfoPlugin.FulltextLayer;
using WELNEVEL.SpatialInfoPlugin.Graphics;
using WELNEVEL.SpatialInfoPlugin.Interfaces;
using WELNEVEL.SpatialInfoPlugin.MapServer;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.SpatialInfoPlugin.Utils;

namespace WELNEVEL.SpatialInfoPlugin.ViewModels
{
    /// <summary>
    /// Holds the state that the search panel binds to: results, current selection, scope and prefix
    /// flags, and busy counting. SearchText's setter null-checks _doFindThrottleTimer. The scope,
    /// prefix and IncreaseMaxCount triggers call it directly, so they expect OnImportsSatisfied to
    /// have run.
    /// </summary>
    public class FindAddressViewModel : INotifyPropertyChanged, ISingletonService, IPartImportsSatisfiedNotification
    {
        #region Constants

        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<FindAddressViewModel> _logger;
        private readonly OperatorLogger _operatorLogger;
        /// <summary>
        /// Six categories, all enabled at start. DoFindLocator passes this same list instance to
        /// NisIzsLocator.GeocodeAsync on every Nisizs search. Any change to an item's IsUse through
        /// NisCategories is therefore seen by the next search.
        /// </summary>
        private readonly List<NisCategory> _nisCategories = new()
        {
            new NisCategory
            {
                Id = 1,
                DisplayName = "Územní identifikace",
                IsUse = true
            },
            new NisCategory
            {
                Id = 2,
                DisplayName = "Geografie",
                IsUse = true
            },
            new NisCategory
            {
                Id = 3,
                DisplayName = "Doprava",
                IsUse = true
            },
            new NisCategory
            {
                Id = 4,
                DisplayName = "Turistika",
                IsUse = true
            },
            new NisCategory
            {
                Id = 5,
                DisplayName = "Sítě",
                IsUse = true
            },
            new NisCategory
            {
                Id = 6,
                DisplayName = "Služby",
                IsUse = true
            }
        };

        /// <summary>
        /// DoFindCoords parses a token only if it has at least this many characters. For example "5
        /// 14" is ignored, while "50 14" is tried.
        /// </summary>
        private const int MinCoordsLength = 2;
        /// <summary>
        /// The SearchText setter starts a search only when the text has at least this many
        /// characters. "a" does nothing and "ab" schedules DoFind.
        /// </summary>
        private const int TextMinLength = 2;
        /// <summary>
        /// These four layer ids are appended to NisizsGeometriesUrl when GetNizizsGraphicAsync
        /// falls back from the result's own poiTypeId. They are tried in the order 4, 6, 3, 2 until
        /// one of them returns a geometry.
        /// </summary>
        private const string PoiTypeIdUliceKod = "4";
        private const string PoiTypeIdZsjKod = "6";
        private const string PoiTypeIdCastObceKod = "3";
        private const string PoiTypeIdObecKod = "2";
        /// <summary>
        /// WKID used for map-server query output and for geometry built from shpJson. DoFindLocator
        /// and DoFindAddressesLocator pass the same number literally as the geocoding output
        /// reference.
        /// </summary>
        private const int DefaultSpatialReference = 5514;

        #endregion

        #region Fields

        /// <summary>
        /// Runs LoadInfoResultAsync. The selection handler calls it after cancelling
        /// _findinfoCancellationTokenSource, so rapid selection changes end in one info load.
        /// </summary>
        private ThrottleTimer _findInfoThrottleTimer;
        /// <summary>
        /// Replaced at the start of each LoadInfoResultAsync run after the previous one is
        /// cancelled, so only the newest info request is meant to be kept.
        /// </summary>
        private CancellationTokenSource _findinfoCancellationTokenSource;
        private IMapPlugin _mapPlugin;
        private SpatialInfoPluginProperties _properties;
        private ICommand _clearSearchCommand;
        private ICommand _reloadQueryCommand;
        private string _searchText;
        private FindAddressResult _selectedFindAddressResult;
        private ICommand _zoomToSearchCommand;
        /// <summary>
        /// Starts as true, so shapes are drawn for a selected result until the user turns them off.
        /// </summary>
        private bool _isDrawShapes = true;
        private INotificationManager _notificationManager;
        private IInfoLayers _infoLayers;
        /// <summary>
        /// Captured in the constructor from Dispatcher.CurrentDispatcher, which is the dispatcher
        /// of the creating thread. Most result additions and zooms are posted through it.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private bool _isFindAllRegion;
        private int _selectedTabIndex;
        private ICommand _hyperlinkCmd;
        private readonly FindAddressLoader _findAddressLoader;
        private IRouting _routing;
        private ICommand _setRouteCommand;
        private SpatialInfoPlugin _spatialInfoPlugin;
        private bool _isBusy;
        private bool _isWindow;
        /// <summary>
        /// Number of enabled sources still pending in the current DoFind. Every source path must
        /// decrement it exactly once, whether it succeeds, is skipped, is cancelled or fails. The
        /// IsBusy setter only clears busy when it drops below one.
        /// </summary>
        private int _taskCount;
        private ICommand _openNisHelpPdfCmd;
        private string _searchTextAddress;
        /// <summary>
        /// When false, SearchTextAddress updates its own text without copying it into SearchText,
        /// so typing does not start a search.
        /// </summary>
        private bool _isCanSearch = true;
        private int _totalCount;
        private int _resultsCount;
        private IControlManager _controlManager;
        /// <summary>
        /// The PositionObject this view model last placed in _infoLayers.PositionObjects.
        /// SetResultToInfo removes it before adding a new one, so at most one entry from here is
        /// present.
        /// </summary>
        private PositionObject _spatialInfoResult;
        private ICommand _increaseMaxCountCmd;
        /// <summary>
        /// True after IncreaseMaxCountCmd. While it is set, DoFind keeps the enlarged UserMaxCount
        /// values. The SearchText setter resets it, so new text goes back to each source's
        /// MaxCount.
        /// </summary>
        private bool _isEditedMaxCount;
        private bool _isFindInWorld;
        private FindAddressResult _hoveredFindAddressResult;
        /// <summary>
        /// The six SearchPrefix flags are read only by PrefixForNisizsGeocode, and only when
        /// UsedNisizsPrefixes is set.
        /// </summary>
        private bool _searchPrefixDefault;
        private bool _searchPrefixPoi;
        private bool _searchPrefixKrizovatka;
        private bool _searchPrefixKm;
        private bool _searchPrefixPrejezdy;
        /// <summary>
        /// The address prefix is on by default, so with no other choice a Nisizs query is prefixed
        /// as an address search.
        /// </summary>
        private bool _searchPrefixAdresa = true;
        /// <summary>
        /// Runs DoFind. OnImportsSatisfied creates it with at least 250 ms interval, and
        /// PropertiesOnCommonPropertiesUpdated recreates it.
        /// </summary>
        private ThrottleTimer _doFindThrottleTimer;
        /// <summary>
        /// Resolved from the service provider. Selection highlighting and RefreshResultView use it.
        /// It is a separate reference from the public MapVisualizer property, which the search,
        /// shape and zoom code uses, and nothing here assigns one from the other.
        /// </summary>
        private MapVisualizer _mapVisualizer;

        #endregion

        #region Properties

        /// <summary>
        /// Text bound to the search box. It is forwarded into SearchText only while _isCanSearch is
        /// true, so the box can be filled without triggering a search.
        /// </summary>
        public string SearchTextAddress
        {
            get => _searchTextAddress;
            set
            {
                _searchTextAddress = value;

                if (_isCanSearch)
                {
                    SearchText = value;
                }

                PropertyChanged?.Raise(() => SearchTextAddress);
            }
        }

        /// <summary>
        /// The getter turns null into an empty string, so the search methods can call Trim on it
        /// without a null check.
        /// </summary>
        public string SearchText
        {
            get => _searchText ?? string.Empty;
            set
            {
                _searchText = value;
                PropertyChanged?.Raise(() => SearchText);

                // The timer check covers sets that happen before OnImportsSatisfied. Text shorter
                // than TextMinLength, including a cleared box, starts no search and leaves the old
                // results in place.
                if (_doFindThrottleTimer != null && _searchText != null && _searchText.Length >= TextMinLength)
                {
                    // New text discards any enlarged limits: DoFind sees this flag false and
                    // resets every UserMaxCount to null.
                    _isEditedMaxCount = false;
                    _doFindThrottleTimer.Invoke();
                }
            }
        }

        /// <summary>
        /// Created in OnImportsSatisfied. DoFind and DoFindCoords clear it, and Clear raises a
        /// Reset event that FindAddressResultsOnCollectionChanged forwards to the plugin.
        /// </summary>
        public ObservableCollection<FindAddressResult> FindAddressResults { get; set; }


        /// <summary>
        /// Sorted by Index ascending and then Score descending, so results stay grouped by source
        /// order and each group lists its best matches first. RefreshResultView numbers the results
        /// in this order.
        /// </summary>
        public CollectionViewSource FindAddressResultsView { get; set; }

        public SpatialInfoPluginProperties Properties => _properties;

        public MapVisualizer MapVisualizer { get; set; }

        /// <summary>
        /// Setting it raises PropertyChanged, which runs FindAddressViewModel_PropertyChanged to
        /// highlight, load info and draw shapes. That happens even if the same result is set again.
        /// </summary>
        public FindAddressResult SelectedFindAddressResult
        {
            get => _selectedFindAddressResult;
            set
            {
                // The old value is saved before it is overwritten, so the change handler can
                // un-highlight it on the map.
                PreviouslySelectedFindAddressResult = _selectedFindAddressResult;

                _selectedFindAddressResult = value;
                PropertyChanged?.Raise(() => SelectedFindAddressResult);
            }
        }

        public FindAddressResult PreviouslySelectedFindAddressResult { get; set; }

        public FindAddressResult HoveredFindAddressResult
        {
            get => _hoveredFindAddressResult;
            set
            {
                _hoveredFindAddressResult = value;
                PropertyChanged?.Raise(() => HoveredFindAddressResult);
            }
        }

        /// <summary>
        /// Builds the label-to-value table for a Nisizs result's row detail. For each id in
        /// RowDetailInfoLayerIds it gathers attribute-key-to-label pairs from the info layers, and
        /// the first label wins on a duplicate key. It then copies each key found in NisAttributes
        /// under its label. For example, a pair ("nazev", "Name") and NisAttributes nazev = "X"
        /// give RowDetailInfoResult { "Name": "X" }.
        /// </summary>
        private void GetRowDetail(FindAddressResult addressResult)
        {
            // A missing poiTypeId attribute, or one that is not a number, leaves poiTypeId at 0.
            // That 0 is still passed to GetInfoAttributtes.
            _ = int.TryParse(addressResult.AddressCandidate.Attributes.ContainsKey("poiTypeId") ? addressResult.AddressCandidate.Attributes["poiTypeId"]?.ToString() : null, out var poiTypeId);
            
            Dictionary<string, string> infoAttributtes = new();
            addressResult.RowDetailInfoLayerIds.ForEach(s => _infoLayers.GetInfoAttributtes(s, poiTypeId).ForEach(pair =>
            {
                if (!infoAttributtes.ContainsKey(pair.Key))
                {
                    infoAttributtes.Add(pair.Key, pair.Value);
                }
            }));

            // A new dictionary is created on each call, so selecting the same result again
            // rebuilds the table instead of appending to it.
            addressResult.RowDetailInfoResult = new Dictionary<string, object>();
            infoAttributtes.ForEach(s =>
            {
                if (addressResult.NisAttributes.ContainsKey(s.Key))
                {
                    var value = addressResult.NisAttributes[s.Key];
                    if (!addressResult.RowDetailInfoResult.ContainsKey(s.Value))
                    {
                        addressResult.RowDetailInfoResult.Add(s.Value, value);
                    }
                }
            });

            // Update is called on the selection, not on the argument. The only caller, DrawShapes,
            // passes the selection.
            SelectedFindAddressResult.Update();
        }

        /// <summary>
        /// Stored in the shared plugin properties rather than in a field. UpdateProperty re-raises
        /// it when those properties change elsewhere.
        /// </summary>
        public bool IsShowTable
        {
            get => _properties.IsShowTableResults;
            set
            {
                _properties.IsShowTableResults = value;
                PropertyChanged?.Raise(() => IsShowTable);
            }
        }

        public List<NisCategory> NisCategories => _nisCategories;

        /// <summary>
        /// True when any Nisizs source is enabled. The collection and per-source change handlers
        /// re-raise it when sources are added, toggled or re-profiled.
        /// </summary>
        public bool IsUseNis => _properties.FindAddresses.Any(address => address.LocatorProfile == LocatorProfile.Nisizs && address.IsUse);

        /// <summary>
        /// Switching it reruns the search through the throttle timer. While it is true,
        /// DoFindLocator sends a null region to Nisizs instead of the source's RegionId.
        /// </summary>
        public bool IsFindAllRegion
        {
            get => _isFindAllRegion;
            set
            {
                _isFindAllRegion = value;
                _doFindThrottleTimer.Invoke();

                PropertyChanged?.Raise(() => IsFindAllRegion);
            }
        }

        /// <summary>
        /// Switching it reruns the search. For GeocodeArcGis sources, false restricts the country
        /// code to CZE, and true uses the source's CountyCodeAttribute or an empty code.
        /// </summary>
        public bool IsFindInWorld
        {
            get => _isFindInWorld;
            set
            {
                _isFindInWorld = value;
                _doFindThrottleTimer.Invoke();

                PropertyChanged?.Raise(() => IsFindInWorld);
            }
        }

        public bool IsDrawShapes
        {
            get => _isDrawShapes;
            set
            {
                _isDrawShapes = value;

                PropertyChanged?.Raise(() => IsDrawShapes);
            }
        }

        /// <summary>
        /// FindGraphicNisizsAsync replaces this on every call after cancelling the previous one.
        /// Two overlapping geometry lookups therefore end with only the newer one running to
        /// completion.
        /// </summary>
        public CancellationTokenSource GeometryNisizsCancellationTokenSource { get; set; }

        /// <summary>
        /// True when any Nisizs source has a region set. Unlike IsUseNis, it does not look at
        /// IsUse.
        /// </summary>
        public bool IsUseAllRegion => _properties.FindAddresses.Any(address => address.LocatorProfile == LocatorProfile.Nisizs && address.RegionId != null);

        public bool CanUseWorld => _properties.FindAddresses.Any(x => x.LocatorProfile == LocatorProfile.GeocodeArcGis);

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                _selectedTabIndex = value;
                PropertyChanged?.Raise(() => SelectedTabIndex);
            }
        }

        /// <summary>
        /// Setting true always marks busy. Setting false clears it only when _taskCount is below
        /// one, because every finished source sets false. For example, with three sources the count
        /// goes 2, 1, 0, and only the third call clears busy and tells the route view that
        /// searching finished. PropertyChanged is raised either way.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (value)
                {
                    _isBusy = true;
                }
                else
                {
                    if (_taskCount < 1)
                    {
                        _isBusy = false;
                        _spatialInfoPlugin.RouteViewModel?.SearchingFinished();
                    }
                }

                PropertyChanged?.Raise(() => IsBusy);
            }
        }

        public bool IsWindow
        {
            get => _isWindow;
            set
            {
                _isWindow = value;
                PropertyChanged?.Raise(() => IsWindow);
            }
        }

        /// <summary>
        /// Set by ReloadQueryCommand and cleared at the end of each completed DoFind.
        /// </summary>
        public bool IsMustReload { get; set; }

        /// <summary>
        /// Sum of candidate counts reported by the sources before each source's limit is applied.
        /// DoFindLocator lowers it when a candidate fails the quoted-word filter. IsAllResult is
        /// raised with it because it depends on both counts.
        /// </summary>
        public int TotalCount
        {
            get => _totalCount;
            set
            {
                _totalCount = value;
                PropertyChanged?.Raise(() => TotalCount);
                PropertyChanged?.Raise(() => IsAllResult);
            }
        }

        /// <summary>
        /// Set by RefreshResultView to the number of results actually in the list.
        /// </summary>
        public int ResultsCount
        {
            get => _resultsCount;
            set
            {
                _resultsCount = value;
                PropertyChanged?.Raise(() => ResultsCount);
                PropertyChanged?.Raise(() => IsAllResult);
            }
        }

        /// <summary>
        /// True when fewer results are listed than the sources reported. For example, TotalCount 25
        /// with ResultsCount 10 gives true.
        /// </summary>
        public bool IsAllResult => ResultsCount < TotalCount;

        /// <summary>
        /// Like the other five prefix flags, only setting it to true reruns the search. Setting
        /// false just stores the value.
        /// </summary>
        public bool SearchPrefixDefault
        {
            get => _searchPrefixDefault;
            set
            {
                _searchPrefixDefault = value;

                if (value)
                {
                    _doFindThrottleTimer.Invoke();
                }

                PropertyChanged?.Raise(() => SearchPrefixDefault);
            }
        }

        public bool SearchPrefixPoi
        {
            get => _searchPrefixPoi;
            set
            {
                _searchPrefixPoi = value;

                if (value)
                {
                    _doFindThrottleTimer.Invoke();
                }

                PropertyChanged?.Raise(() => SearchPrefixPoi);
            }
        }

        public bool SearchPrefixKrizovatka
        {
            get => _searchPrefixKrizovatka;
            set
            {
                _searchPrefixKrizovatka = value;

                if (value)
                {
                    _doFindThrottleTimer.Invoke();
                }

                PropertyChanged?.Raise(() => SearchPrefixKrizovatka);
            }
        }

        public bool SearchPrefixKm
        {
            get => _searchPrefixKm;
            set
            {
                _searchPrefixKm = value;

                if (value)
                {
                    _doFindThrottleTimer.Invoke();
                }

                PropertyChanged?.Raise(() => SearchPrefixKm);
            }
        }

        public bool SearchPrefixPrejezdy
        {
            get => _searchPrefixPrejezdy;
            set
            {
                _searchPrefixPrejezdy = value;

                if (value)
                {
                    _doFindThrottleTimer.Invoke();
                }

                PropertyChanged?.Raise(() => SearchPrefixPrejezdy);
            }
        }

        /// <summary>
        /// Starts true, so the address prefix applies until another prefix is chosen.
        /// </summary>
        public bool SearchPrefixAdresa
        {
            get => _searchPrefixAdresa;
            set
            {
                _searchPrefixAdresa = value;

                if (value)
                {
                    _doFindThrottleTimer.Invoke();
                }

                PropertyChanged?.Raise(() => SearchPrefixAdresa);
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only stores the injected services. Everything else the search needs is resolved later in
        /// OnImportsSatisfied.
        /// </summary>
        public FindAddressViewModel(IServiceProvider serviceProvider, ILogger<FindAddressViewModel> logger, OperatorLogger operatorLogger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            _operatorLogger = operatorLogger;
            _findAddressLoader = new FindAddressLoader();
            // Dispatcher.CurrentDispatcher belongs to the calling thread. Posted additions and
            // zooms run on the thread that constructed this object.
            _dispatcher = Dispatcher.CurrentDispatcher;
            // The view model listens to its own events. This also means PropertyChanged is never
            // null, which the unguarded Raise calls further down rely on.
            PropertyChanged += FindAddressViewModel_PropertyChanged;
        }

        /// <summary>
        /// Reacts to two of its own properties. On a selection change it moves the map highlight,
        /// updates the info position, notifies the plugin, marks only the new result as selected,
        /// and schedules an info load if one is configured and not yet done. Shapes are then drawn
        /// if enabled. On an IsDrawShapes change it draws and shows or hides the shape layer. The
        /// method is async void, so its awaits finish after the setter has returned.
        /// </summary>
        private async void FindAddressViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedFindAddressResult))
            {
                // Un-highlighting goes through the value saved by the setter, because
                // _selectedFindAddressResult already holds the new one.
                _mapVisualizer.SelectPoint(PreviouslySelectedFindAddressResult, false);
                _mapVisualizer.SelectPoint(SelectedFindAddressResult, true);
                SetResultToInfo(SelectedFindAddressResult);

                if (SelectedFindAddressResult != null)
                {
                    _spatialInfoPlugin.SelectedFindAddressInvoke(SelectedFindAddressResult.Uuid);

                    // Clears IsSelected on every other result, so at most one result carries the
                    // flag at a time.
                    FindAddressResults.Where(result => result.IsSelected).ForEach(result => result.IsSelected = false);
                    SelectedFindAddressResult.IsSelected = true;
                    // Brings the selected result's point forward in the map drawing order.
                    MapVisualizer.SetZ(SelectedFindAddressResult);

                    // Info is loaded only once per result: a non-null InfoResults means an earlier
                    // load finished. In that case setting SelectedTabIndex to 0 is enough for the
                    // tabs to show again.
                    if (SelectedFindAddressResult.InfoLayerIds != null && SelectedFindAddressResult.InfoLayerIds.Any() && SelectedFindAddressResult.InfoResults == null)
                    {
                        _findinfoCancellationTokenSource?.Cancel();
                        _findInfoThrottleTimer.Invoke();
                    }
                    else if (SelectedFindAddressResult.InfoResults != null)
                    {
                        SelectedTabIndex = 0;
                    }
                }

                if (IsDrawShapes)
                {
                    await DrawShapes();
                }
            }

            if (e.PropertyName == nameof(IsDrawShapes))
            {
                if (IsDrawShapes)
                {
                    await DrawShapes();
                }

                // The layer is hidden instead of cleared, so turning shapes back on shows them
                // again after DrawShapes redraws.
                MapVisualizer.ShapeGraphicsLayer.IsVisible = IsDrawShapes;
            }
        }

        /// <summary>
        /// Keeps _infoLayers' position list in step with the selection. It removes the previously
        /// added object, then adds one at the selected result's X and Y labelled with its candidate
        /// label, or its source name when there is no candidate. A null selection only removes.
        /// </summary>
        private void SetResultToInfo(FindAddressResult selectedFindAddressResult)
        {
            if (_spatialInfoResult != null)
            {
                _infoLayers?.PositionObjects?.Remove(_spatialInfoResult);
                _spatialInfoResult = null;
            }


            if (selectedFindAddressResult == null)
            {
                return;
            }

            // The point is created without a spatial reference, from the result's X and Y.
            var point = new MapPoint(selectedFindAddressResult.X, selectedFindAddressResult.Y);
            _spatialInfoResult =
                new PositionObject(selectedFindAddressResult.AddressCandidate?.Label ?? selectedFindAddressResult.Text, null, point, PositionObjectType.Default, null);
            _infoLayers?.PositionObjects?.Add(_spatialInfoResult);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Run by _doFindThrottleTimer. It resets counts and results, sets _taskCount to the number
        /// of enabled sources, and runs each source kind in a fixed order. Locator, map-server and
        /// fulltext searches are awaited one by one. Database, data-collection and JSON searches
        /// start lambdas that DoFind does not await. Their results and decrements can therefore
        /// arrive after the IsBusy = false call here, which clears busy only once every source has
        /// reported.
        /// </summary>
        private async void DoFind()
        {
            if (_properties != null)
            {
                IsBusy = true;
                ResultsCount = 0;
                TotalCount = 0;
                // Counts enabled sources of every profile, including coordinate sources. Each
                // DoFind* method must decrement once per source it handles, or IsBusy stays on.
                _taskCount = _properties.FindAddresses.Where(address => address.IsUse).ToList().Count;

                FindAddressResults.Clear();

                // Unless IncreaseMaxCountCmd triggered this run, every enlarged limit is dropped
                // back to the configured MaxCount.
                if (!_isEditedMaxCount)
                {
                    _properties.FindAddresses.ForEach(address => address.UserMaxCount = null);
                }

                await DoFindLocator();
                DoFindDatabase();
                await DoFindMapServerQuery();
                await DoFindMapServerFind();
                DoFindDataCollection();
                DoFindJson();
                await DoFindFulltextLayer();

                IsBusy = false;
                IsMustReload = false;
            }

            // Runs even when _properties is null, so the result layers are shown whether or not a
            // search happened.
            MapVisualizer.SetLayerVisibility(true);
        }

        /// <summary>
        /// Handles Nisizs, Normal, Welnevel and GeocodeArcGis sources one after another, awaiting
        /// each. A coordinate source parses the text itself. Other sources geocode the trimmed text
        /// and add candidates up to their limit on the dispatcher, dropping any that miss a quoted
        /// word. Every source decrements _taskCount on success, skip, cancellation or error.
        /// </summary>
        private async Task DoFindLocator()
        {
            var findAddresses = _properties.FindAddresses.Where(ex => ex.IsUse && (ex.LocatorProfile == LocatorProfile.Nisizs || ex.LocatorProfile == LocatorProfile.Normal || ex.LocatorProfile == LocatorProfile.Welnevel || ex.LocatorProfile == LocatorProfile.GeocodeArcGis));

            foreach (var findAddress in findAddresses)
            {
                GeocodeParameters addressParams = null;

                // IsCoords sources do not geocode. DoFindCoords parses the text as a coordinate
                // pair and replaces the result list with at most one point.
                if (findAddress.IsCoords && findAddress.LocatorProfile != LocatorProfile.SystemDataCollection)
                {
                    DoFindCoords(findAddress);
                    _taskCount--;
                    IsBusy = false;
                }
                else
                {
                    // A locator source without a URL, or without both locator objects, is skipped
                    // by continue. That skip still decrements _taskCount.
                    if (string.IsNullOrWhiteSpace(findAddress.Url) || findAddress.Locator == null && findAddress.NisIzsLocator == null)
                    {
                        _taskCount--;
                        IsBusy = false;
                        continue;
                    }
                    
                    if (SearchText != null)
                    {
                        // Output uses WKID 5514, the same value held in DefaultSpatialReference.
                        addressParams = new GeocodeParameters { OutputSpatialReference = SpatialReference.Create(5514) };

                        // Only validates the profile and throws for an unknown one. It does not
                        // change the parameters.
                        PreProcessLocatorProfile(findAddress, addressParams);

                        string searchText = SearchText.Trim();

                        // A single-word Nisizs query gets " *" appended. "Brno" becomes "Brno *",
                        // while "Brno centrum" is left as is.
                        if (findAddress.LocatorProfile == LocatorProfile.Nisizs && searchText.Split(' ').Length == 1)
                        {
                            searchText += " *";
                        }

                        // Applied after the wildcard step, so with the address prefix "Brno"
                        // becomes "adresa Brno *".
                        if (findAddress.LocatorProfile == LocatorProfile.Nisizs && _properties.UsedNisizsPrefixes)
                        {
                            searchText = PrefixForNisizsGeocode(searchText);
                        }

                        // Reset on every search, so quoted words from an earlier query do not
                        // filter this one.
                        findAddress.MustContanins = new List<string>();

                        if (searchText.Contains("\""))
                        {
                            // Pulls quoted runs of ASCII letters, digits, hyphens and spaces, then
                            // strips their quotes. For example, text with "12" and "A-B" in quotes
                            // yields ["12", "A-B"]. All quote marks are then removed from the
                            // query itself. A quoted run with other characters is not captured,
                            // but its quotes are still removed.
                            findAddress.MustContanins = Regex.Matches(searchText, "\"[A-Za-z0-9\\- ]+\"").Cast<Match>().Select(m => m.Value).ToList();

                            for (int i = 0; i < findAddress.MustContanins.Count; i++)
                            {
                                findAddress.MustContanins[i] = Regex.Replace(findAddress.MustContanins[i], "\"", string.Empty);
                            }
                            searchText = Regex.Replace(searchText, "\"", string.Empty);
                        }

                        // Only GeocodeArcGis sources get a country code. CZE is used unless
                        // IsFindInWorld is on, and then the source's CountyCodeAttribute or an
                        // empty code is used.
                        if (findAddress.LocatorProfile == LocatorProfile.GeocodeArcGis && !string.IsNullOrWhiteSpace(searchText))
                        {
                            addressParams.CountryCode = !IsFindInWorld ? "CZE" : findAddress.CountyCodeAttribute ?? "";
                        }

                        // Asks the locator to return each configured candidate field.
                        // PostProcessLocatorProfile and the Nisizs geometry lookup read these
                        // attributes later.
                        findAddress.CandidateFields.ForEach(s => addressParams.ResultAttributeNames.Add(s));

                        // Cancels the same source's still-pending request from an earlier search,
                        // so its TaskCanceledException path runs and its late results are not
                        // added.
                        findAddress.CancellationTokenSource?.Cancel();
                        findAddress.CancellationTokenSource = new CancellationTokenSource();

                        // Measures the request, including its failure or cancellation, for the
                        // operator log lines.
                        findAddress.Stopwatch = Stopwatch.StartNew();
                        try
                        {
                            IReadOnlyList<CustomGeocodeResult> candidates;

                            if (findAddress.LocatorProfile == LocatorProfile.Nisizs)
                            {
                                // Null asks Nisizs for all regions; otherwise the source's own
                                // RegionId limits the search.
                                int? regionId = IsFindAllRegion ? null : findAddress.RegionId;

                                candidates = await findAddress.NisIzsLocator.GeocodeAsync(searchText, addressParams, findAddress.CancellationTokenSource.Token, NisCategories, regionId);
                            }
                            else
                            {
                                candidates = (await findAddress.Locator.GeocodeAsync(searchText, addressParams, findAddress.CancellationTokenSource.Token)).ToCustom();
                            }

                            // Counted down right after the request returns, before results are
                            // processed, so a later error in processing does not count the source
                            // twice.
                            _taskCount--;
                            IsBusy = false;

                            // A success resets the source's consecutive-failure count used by
                            // SetError.
                            ClearErrorCount(findAddress);
                            // TotalCount adds every candidate returned, including those cut off by
                            // the limit below.
                            TotalCount += candidates.Count;
                            // UserMaxCount is set only after IncreaseMaxCountCmd. Otherwise the
                            // configured MaxCount limits the list.
                            candidates.Take(findAddress.UserMaxCount ?? findAddress.MaxCount).ForEach(x =>
                            {
                                // Index is the source's position in FindAddresses. It is the first
                                // sort key of FindAddressResultsView, so results group in
                                // configuration order.
                                var findAddressResult = new FindAddressResult(x)
                                {
                                    Color = findAddress.Color,
                                    Index = _properties.FindAddresses.IndexOf(findAddress),
                                    Text = findAddress.DisplayName,
                                    LocatorProfile = findAddress.LocatorProfile,
                                    Description = findAddress.Description,
                                    Scale = findAddress.Scale,
                                    InfoLayerIds = findAddress.InfoLayersIDs,
                                    RowDetailInfoLayerIds = findAddress.RowDetailInfoLayerIds,
                                    Score = x.Score,
                                    GraphicsColor = findAddress.GraphicsColor
                                };

                                // Fills the display columns and SourceText. For Nisizs it also
                                // replaces Score with 100 minus the candidate score.
                                PostProcessLocatorProfile(findAddressResult, new AddressCandidate(x), findAddress);

                                // The addition runs on the dispatcher. With quoted words present,
                                // the label is split on spaces and uppercased, and each word must
                                // equal one whole label word. "Main Street 12" passes for "12" but
                                // fails for "1".
                                _dispatcher.BeginInvoke(() =>
                                {
                                    if (findAddress.MustContanins.Any())
                                    {
                                        string[] addressElement = findAddressResult.AddressCandidate.Label.Split(' ');
                                        for (int i = 0; i < addressElement.Length; i++)
                                        {
                                            addressElement[i] = addressElement[i].ToUpper();
                                        }
                                        List<bool> isContains = new List<bool>();
                                        findAddress.MustContanins.ForEach(s =>
                                        {
                                            isContains.Add(addressElement.Contains(s.ToUpper()));
                                        });
                                        if (isContains.Count == isContains.Count(b1 => b1))
                                        {
                                            FindAddressResults.Add(findAddressResult);
                                            RefreshResultView();
                                        }
                                        else
                                        {
                                            // A rejected candidate was already counted in
                                            // TotalCount, so it is subtracted again to keep
                                            // IsAllResult accurate.
                                            TotalCount--;
                                        }
                                    }
                                    else
                                    {
                                        FindAddressResults.Add(findAddressResult);
                                        RefreshResultView();
                                    }
                                });
                            });

                            // Logs only the labels that passed the limit. The quoted-word filter
                            // runs later on the dispatcher, so filtered labels are still logged.
                            var logLoc = string.Join("; ", candidates.Select(candidate => candidate.Label).Take(findAddress.UserMaxCount ?? findAddress.MaxCount));

                            _operatorLogger.LogInformation($"Locator: {findAddress.DisplayName}; Vyhledávání: '{searchText}'; Výsledek: '{logLoc}'; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                        }
                        catch (TaskCanceledException)
                        {
                            // Cancellation comes from a newer search or from CancelAddessTasks. It
                            // counts the source down but raises no notification and no error
                            // count.
                            _taskCount--;
                            IsBusy = false;

                            _logger.LogDebug("locator canceled: url:{0} ", findAddress.Url.ToString());
                            _operatorLogger.LogInformation($"Locator: {findAddress.DisplayName} - Dotaz zrušen; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                        }
                        catch (Exception ex)
                        {
                            _taskCount--;
                            IsBusy = false;
                            // Looks two levels into the inner exceptions for an HTTP response. A
                            // Nisizs 400 reply is only logged. Any other failure notifies the
                            // user, logs, and counts toward disabling the source in SetError.
                            var webEx = (ex?.InnerException?.InnerException as System.Net.WebException)?.Response as HttpWebResponse;
                            if (webEx != null && webEx.StatusCode == System.Net.HttpStatusCode.BadRequest && findAddress.LocatorProfile == LocatorProfile.Nisizs)
                            {
                                _logger.LogDebug("locator failed; url:{0}; error:{1}", findAddress.Url, webEx.StatusCode);
                                _operatorLogger.LogInformation($"Locator: {findAddress.DisplayName}; Vyhledávání: '{searchText}'; Chyba: '{webEx.StatusCode}'; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                            }
                            else
                            {
                                ShowNotification(findAddress.DisplayName);
                                _logger.LogError("locator failed; error: {0}", ex);
                                _operatorLogger.LogInformation($"Locator: {findAddress.DisplayName}; Vyhledávání: '{searchText}'; Chyba: '{ex?.Message ?? "Exception is null"}'; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                                SetError(findAddress);
                            }

                        }

                        // Zooms after every source, whatever its outcome, so the view follows
                        // results as each source completes.
                        _dispatcher.BeginInvoke(() => { MapVisualizer.ZoomToPointFeatures(); });
                    }
                }
            }
        }

        /// <summary>
        /// Adds at most one keyword to a Nisizs query, checked in the order Km, Krizovatka, Poi,
        /// Prejezdy, Adresa. The first true flag wins. Nothing is added while SearchPrefixDefault
        /// is on or when all flags are off.
        /// </summary>
        private string PrefixForNisizsGeocode(string searchText)
        {
            if (!SearchPrefixDefault)
            {
                if (SearchPrefixKm)
                {
                    searchText = "km " + searchText;
                }
                else if (SearchPrefixKrizovatka)
                {
                    searchText = "krizovatka " + searchText;
                }
                else if (SearchPrefixPoi)
                {
                    searchText = "geo " + searchText;
                }
                else if (SearchPrefixPrejezdy)
                {
                    searchText = "prej " + searchText;
                }
                else if (SearchPrefixAdresa)
                {
                    searchText = "adresa " + searchText;
                }
            }

            return searchText;
        }

        /// <summary>
        /// Runs each enabled Database source through _findAddressLoader inside an async lambda that
        /// the caller does not await. A null result counts as failure and notifies; a non-null
        /// result resets the error count. Results are added straight to FindAddressResults, not
        /// through _dispatcher.
        /// </summary>
        private void DoFindDatabase()
        {
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                string searchText = SearchText.Trim();

                _properties.FindAddresses.Where(ex => ex.IsUse && ex.LocatorProfile == LocatorProfile.Database).ForEach(async e =>
                {
                    // A text ending in a single slash turns that slash into %, so "12/" becomes
                    // "12%". "1/2/" has two slashes and is sent unchanged.
                    if (searchText.EndsWith("/"))
                    {
                        if (searchText.Count(f => f == '/') == 1)
                        {
                            searchText = searchText.Replace('/', '%');
                        }
                    }

                    // searchText is shared by all these lambdas. After the first source replaces
                    // the slash, the others already see the % form.
                    var result = await _findAddressLoader.GetDataAsync(e, searchText);
                    _taskCount--;
                    IsBusy = false;
                    if (result != null)
                    {
                        ClearErrorCount(e);
                        TotalCount += result.Count;
                        result.ForEach(r =>
                        {
                            r.Color = e.Color;
                            r.Index = _properties.FindAddresses.IndexOf(e);
                            r.Text = e.DisplayName;
                            r.LocatorProfile = e.LocatorProfile;
                            r.Description = e.Description;
                            r.Scale = e.Scale;
                            r.InfoLayerIds = e.InfoLayersIDs;
                            r.RowDetailInfoLayerIds = e.RowDetailInfoLayerIds;
                            r.Score = r.AddressCandidate.Score;

                            PostProcessLocatorProfile(r, r.AddressCandidate, e);

                            FindAddressResults.Add(r);
                            RefreshResultView();
                        });

                        _dispatcher.BeginInvoke(() => { MapVisualizer.ZoomToPointFeatures(); });
                    }
                    else
                    {
                        ShowNotification(e.DisplayName);
                        SetError(e);
                    }
                });
            }
        }

        /// <summary>
        /// Vyhledání ve Fultextové vrstvě MapServer
        /// </summary>
        private async Task DoFindMapServerQuery()
        {
            // Runs MapServerQuery sources in order. Each builds a where clause, queries its
            // ServiceFeatureTable with the source's cancellation token, and adds up to its limit
            // of results on the dispatcher.
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                var findAddresses = _properties.FindAddresses.Where(ex => ex.IsUse && ex.LocatorProfile == LocatorProfile.MapServerQuery);

                foreach (var findAddress in findAddresses)
                {
                    // A source whose table cannot be created is skipped and still counted down.
                    findAddress.CreateServiceFeatureTable();
                    if (findAddress.ServiceFeatureTable == null)
                    {
                        _taskCount--;
                        IsBusy = false;
                        continue;
                    }

                    string searchText = SearchText.Trim();

                    _operatorLogger.LogInformation($"FindTask: {findAddress.DisplayName}; Vyhledávání: '{searchText}'");

                    string whereClause;
                    // Fulltext sources select ids from the tm_ftmatch subquery. It gets the table,
                    // key, search attribute, converted text and limit, with single quotes doubled.
                    // Other sources match the uppercased text anywhere in SearchFields, so
                    // "o'brien" becomes like '%O''BRIEN%'.
                    if (findAddress.FulltextLayer)
                    {
                        // With IsSearchWithoutDiacritics on, the text goes through AdaptQueryText
                        // before being turned into a fulltext clause.
                        searchText = PostgresFindAddressDAO.ConvertToFulltextClause(findAddress.IsSearchWithoutDiacritics ? PostgresFindAddressDAO.AdaptQueryText(searchText, true) : searchText);
                        whereClause = $"{findAddress.UniqueKeyAttribute} IN (SELECT id FROM tm_ftmatch('{findAddress.TableName.Trim()}', '{findAddress.UniqueKeyAttribute.Trim()}', '{findAddress.SearchAttribute.Trim()}', " +
                                      $"'{searchText.Trim().Replace("'", "''")}', {findAddress.UserMaxCount ?? findAddress.MaxCount}))";
                    }
                    else
                    {
                        whereClause = $"upper({findAddress.SearchFields}) like '%{searchText.ToUpper().Replace("'", "''")}%'";
                    }

                    // Results come back in the DefaultSpatialReference WKID, matching the locator
                    // output.
                    var parameters = new QueryParameters
                    {
                        WhereClause = whereClause,
                        OutSpatialReference = SpatialReference.Create(DefaultSpatialReference)
                    };

                    await findAddress.CancellationTokenSource?.CancelAsync();
                    findAddress.CancellationTokenSource = new CancellationTokenSource();
                    findAddress.Stopwatch = Stopwatch.StartNew();
                    // The outer handler catches anything thrown inside the inner catch blocks
                    // themselves, and still counts the source down and records the error.
                    try
                    {
                        try
                        {
                            var result = await findAddress.ServiceFeatureTable.QueryFeaturesAsync(parameters, findAddress.CancellationTokenSource.Token);
                            _taskCount--;
                            IsBusy = false;

                            ClearErrorCount(findAddress);

                            _operatorLogger.LogInformation($"FindTask: {findAddress.DisplayName}; Vyhledávání: '{searchText}'; res={result.Count()}");

                            // TotalCount adds the full feature count; only the first UserMaxCount
                            // ?? MaxCount features are turned into results.
                            TotalCount += result.Count();
                            result.ToList().Take(findAddress.UserMaxCount ?? findAddress.MaxCount).ForEach(feature =>
                            {
                                var address = GetAddressFromMapServerResult(feature, findAddress);
                                var mapPoint = GetMapPointFromMapServerResult(feature, findAddress);
                                // Score is 100 minus the feature's position in the server's order.
                                // The first feature scores 100 and the third scores 98, so the
                                // descending Score sort keeps the server's ranking.
                                var index = result.ToList().IndexOf(feature);

                                var candidate = new
                                    AddressCandidate(address, mapPoint, 100 - index, new Dictionary<string, object>());
                                var findAddressResult = new FindAddressResult(candidate)
                                {
                                    Color = findAddress.Color,
                                    Index = _properties.FindAddresses.IndexOf(findAddress),
                                    Text = findAddress.DisplayName,
                                    LocatorProfile = findAddress.LocatorProfile,
                                    Description = findAddress.Description,
                                    Scale = findAddress.Scale,
                                    InfoLayerIds = findAddress.InfoLayersIDs,
                                    RowDetailInfoLayerIds = findAddress.RowDetailInfoLayerIds,
                                    Geometry = feature.Geometry
                                };
                                findAddressResult.Score = findAddressResult.AddressCandidate.Score;
                                findAddressResult.Geometry = feature.Geometry;
                                findAddressResult.GraphicsColor = findAddress.GraphicsColor;

                                // Passes the attributes so the village, district, part and note
                                // columns can be filled from configured attribute names.
                                PostProcessLocatorProfile(findAddressResult, findAddressResult.AddressCandidate, findAddress, feature, feature.Attributes);
                                _dispatcher.BeginInvoke(() =>
                                {
                                    FindAddressResults.Add(findAddressResult);
                                    RefreshResultView();
                                });
                            });

                            _dispatcher.BeginInvoke(() => { MapVisualizer.ZoomToPointFeatures(); });
                        }
                        catch (TaskCanceledException)
                        {
                            _taskCount--;
                            IsBusy = false;

                            _logger.LogDebug("findTask canceled: url:{0} ", findAddress.ServiceFeatureTable.Source.ToString());
                            _operatorLogger.LogInformation($"FindTask: {findAddress.DisplayName} - Dotaz zrušen; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");

                        }
                        catch (Exception ex)
                        {
                            _taskCount--;
                            IsBusy = false;

                            ShowNotification(findAddress.DisplayName);
                            SetError(findAddress);

                            _logger.LogError("findTask failed; error: {0}", ex.Message);
                            _operatorLogger.LogInformation($"FindTask: {findAddress.DisplayName}; Vyhledávání: '{searchText}'; Chyba: '{ex?.Message ?? "Exception is null"}'; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                        }
                    }
                    catch (Exception e)
                    {
                        _taskCount--;
                        IsBusy = false;

                        ShowNotification(findAddress.DisplayName);
                        SetError(findAddress);
                        _logger.LogError(e, $"Url {findAddress.Url}");
                    }
                }
            }
        }

        /// <summary>
        /// Vyhledání ve Find
        /// </summary>
        private async Task DoFindMapServerFind()
        {
            // Runs MapServer sources through each source's FindTask. Layer ids and search fields
            // are passed with the text and Contains flag; results are turned into candidates as in
            // DoFindMapServerQuery.
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                var findAddresses = _properties.FindAddresses.Where(ex => ex.IsUse && ex.LocatorProfile == LocatorProfile.MapServer);

                foreach (var findAddress in findAddresses)
                {
                    // A table is still required, since a source without one is skipped and counted
                    // down, although the search itself goes through FindTask.
                    findAddress.CreateServiceFeatureTable();
                    if (findAddress.ServiceFeatureTable == null)
                    {
                        _taskCount--;
                        IsBusy = false;
                        continue;
                    }

                    string searchText = SearchText.Trim();

                    _operatorLogger.LogInformation($"FindTask: {findAddress.DisplayName}; Vyhledávání: '{searchText}'");

                    string whereClause = findAddress.SelectedAddressField + "='" + searchText.Replace("'", "''") + "'";

                    var parameters = new QueryParameters
                    {
                        WhereClause = whereClause,
                        OutSpatialReference = SpatialReference.Create(DefaultSpatialReference)
                    };

                    await findAddress.CancellationTokenSource?.CancelAsync();
                    findAddress.CancellationTokenSource = new CancellationTokenSource();
                    findAddress.Stopwatch = Stopwatch.StartNew();
                    try
                    {
                        try
                        {
                            var contains = findAddress.Contains;
                            // An empty LayerIds searches all layers. AllLayerIds [0, 2, 5] becomes
                            // "0,2,5".
                            string layersIds = string.IsNullOrWhiteSpace(findAddress.LayerIds) ? string.Join(",", findAddress.AllLayerIds) : findAddress.LayerIds;
                            var searchFields = findAddress.SearchFields;
                            // The source's token is copied onto the find task before each run.
                            findAddress.FindTask.Token = findAddress.Token;
                            var result = await findAddress.FindTask.ExecuteAndParse(searchText, layersIds, searchFields, contains, findAddress.CancellationTokenSource.Token);
                            _taskCount--;
                            IsBusy = false;

                            ClearErrorCount(findAddress);

                            _operatorLogger.LogInformation($"FindTask: {findAddress.DisplayName}; Vyhledávání: '{searchText}'; res={result.Results.Count()}");

                            TotalCount += result.Results.Count();
                            result.Results.ToList().Take(findAddress.UserMaxCount ?? findAddress.MaxCount).ForEach(feature =>
                            {
                                var address = GetAddressFromMapServerResult(feature, findAddress);
                                var mapPoint = GetMapPointFromMapServerResult(feature, findAddress);
                                // The index in the full result list sets the score, as in the
                                // query path: 100, 99, 98, and so on.
                                var index = result.Results.IndexOf(feature);

                                var candidate = new
                                    AddressCandidate(address, mapPoint, 100 - index, new Dictionary<string, object>());
                                var findAddressResult = new FindAddressResult(candidate)
                                {
                                    Color = findAddress.Color,
                                    Index = _properties.FindAddresses.IndexOf(findAddress),
                                    Text = findAddress.DisplayName,
                                    LocatorProfile = findAddress.LocatorProfile,
                                    Description = findAddress.Description,
                                    Scale = findAddress.Scale,
                                    InfoLayerIds = findAddress.InfoLayersIDs,
                                    RowDetailInfoLayerIds = findAddress.RowDetailInfoLayerIds
                                };
                                findAddressResult.Score = findAddressResult.AddressCandidate.Score;
                                // Find results carry raw geometry plus a type name.
                                // GeometryConverter turns them into a runtime geometry for drawing
                                // and zooming.
                                findAddressResult.Geometry = GeometryConverter.GetGeometry(feature.Geometry, feature.GeometryType);
                                findAddressResult.GraphicsColor = findAddress.GraphicsColor;

                                // The find item is passed so its layer name fills the fifth column
                                // of Results.
                                PostProcessLocatorProfile(findAddressResult, findAddressResult.AddressCandidate, findAddress, null, feature.Attributes, feature);
                                _dispatcher.BeginInvoke(() =>
                                {
                                    FindAddressResults.Add(findAddressResult);
                                    RefreshResultView();
                                });
                            });

                            _dispatcher.BeginInvoke(() => { MapVisualizer.ZoomToPointFeatures(); });
                        }
                        catch (TaskCanceledException)
                        {
                            _taskCount--;
                            IsBusy = false;

                            _logger.LogDebug("findTask canceled: url:{0} ", findAddress.ServiceFeatureTable.Source.ToString());
                            _operatorLogger.LogInformation($"FindTask: {findAddress.DisplayName} - Dotaz zrušen; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                        }
                        catch (Exception ex)
                        {
                            _taskCount--;
                            IsBusy = false;

                            ShowNotification(findAddress.DisplayName);
                            SetError(findAddress);

                            _logger.LogError("findTask failed; error: {0}", ex.Message);
                            _operatorLogger.LogInformation($"FindTask: {findAddress.DisplayName}; Vyhledávání: '{searchText}'; Chyba: '{ex?.Message ?? "Exception is null"}'; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                        }
                    }
                    catch (Exception e)
                    {
                        _taskCount--;
                        IsBusy = false;

                        ShowNotification(findAddress.DisplayName);
                        SetError(findAddress);
                        _logger.LogError(e, $"Url {findAddress.Url}");
                    }
                }
            }
        }

        /// <summary>
        /// Runs each enabled SystemDataCollection source in an async lambda that is not awaited. A
        /// source with no collection is still counted down. Results are added on the dispatcher up
        /// to the limit. Error counts are neither set nor cleared here.
        /// </summary>
        private void DoFindDataCollection()
        {
            // No empty-text check here, so this runs even when DoFind was triggered with short
            // text by a flag change.
            var searchText = SearchText.Trim();
            _properties.FindAddresses.Where(a => a.IsUse && a.LocatorProfile == LocatorProfile.SystemDataCollection).ForEach(async a =>
            {
                if (a.SystemDataCollection != null)
                {
                    var result = await a.SystemDataCollection.FindAsync(searchText, a.IsSearchWithoutDiacritics);
                    if (result != null)
                    {
                        TotalCount += result.Count;
                        result.Take(a.UserMaxCount ?? a.MaxCount).ForEach(candidate =>
                        {
                            var findResult = new FindAddressResult(candidate)
                            {
                                Color = a.Color,
                                Index = _properties.FindAddresses.IndexOf(a),
                                Text = a.DisplayName,
                                LocatorProfile = a.LocatorProfile,
                                Description = a.Description,
                                Scale = a.Scale,
                                Geometry = candidate.Location,
                                GraphicsColor = a.GraphicsColor,
                                InfoLayerIds = a.InfoLayersIDs,
                                RowDetailInfoLayerIds = a.RowDetailInfoLayerIds
                            };
                            PostProcessLocatorProfile(findResult, candidate, a);

                            _dispatcher.BeginInvoke(() =>
                            {
                                FindAddressResults.Add(findResult);
                                RefreshResultView();
                            });
                        });
                    }
                }

                _taskCount--;
                IsBusy = false;
            });

            // Runs right after the lambdas start, so results from collections that complete
            // asynchronously are refreshed and zoomed by their own posted additions instead.
            RefreshResultView();
            MapVisualizer.ZoomToPointFeatures();
        }

        /// <summary>
        /// Runs each enabled Json source in an async lambda that is not awaited. It searches a
        /// cached JSON object, adds results on the dispatcher up to the limit, and counts each
        /// source down once.
        /// </summary>
        private void DoFindJson()
        {
            string searchText = SearchText.Trim();

            _properties.FindAddresses.Where(a => a.IsUse && a.LocatorProfile == LocatorProfile.Json).ForEach(async a =>
            {
                // The JSON is fetched again when missing or expired. With JsonValidTime 10 the
                // cached copy is reused for ten minutes after loading.
                if (a.JsonObject == null || a.JsonValidDateTime < DateTime.Now)
                {
                    a.JsonObject = await JsonLoaderHelper.GetJsonObjectAsync(a.Url);
                    a.JsonValidDateTime = DateTime.Now.AddMinutes(a.JsonValidTime);
                }

                // A null result adds nothing and is not treated as an error; the source is still
                // counted down.
                var result = JsonLoaderHelper.Find(searchText, a);
                if (result != null)
                {
                    TotalCount += result.Count;
                    result.Take(a.UserMaxCount ?? a.MaxCount).ForEach(candidate =>
                    {
                        var findResult = new FindAddressResult(candidate)
                        {
                            Color = a.Color,
                            Index = _properties.FindAddresses.IndexOf(a),
                            Text = a.DisplayName,
                            LocatorProfile = a.LocatorProfile,
                            Description = a.Description,
                            Scale = a.Scale,
                            Geometry = candidate.Location,
                            GraphicsColor = a.GraphicsColor,
                            InfoLayerIds = a.InfoLayersIDs,
                            RowDetailInfoLayerIds = a.RowDetailInfoLayerIds
                        };
                        // Candidate attributes are passed so the village, district, part and note
                        // columns can be read from them.
                        PostProcessLocatorProfile(findResult, candidate, a, null, candidate.Attributes);

                        _dispatcher.BeginInvoke(() =>
                        {
                            FindAddressResults.Add(findResult);
                            RefreshResultView();
                        });
                    });
                }

                _taskCount--;
                IsBusy = false;
            });

            RefreshResultView();
            MapVisualizer.ZoomToPointFeatures();
        }

        /// <summary>
        /// Runs each enabled FulltextLayerPostgres source through its FulltextLayerQueryTask with a
        /// tm_ftmatch where clause and a record limit. Each result's geometry is reduced to a
        /// single point.
        /// </summary>
        private async Task DoFindFulltextLayer()
        {
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                var findAddresses = _properties.FindAddresses.Where(ex => ex.IsUse && ex.LocatorProfile == LocatorProfile.FulltextLayerPostgres);

                foreach (var findAddress in findAddresses)
                {
                    // A source without a URL is skipped and counted down.
                    if (string.IsNullOrWhiteSpace(findAddress.Url))
                    {
                        _taskCount--;
                        IsBusy = false;
                        continue;
                    }

                    string searchText = SearchText.Trim();

                    // Same text conversion as the fulltext branch of DoFindMapServerQuery,
                    // including the optional diacritics adaptation.
                    searchText = PostgresFindAddressDAO.ConvertToFulltextClause(findAddress.IsSearchWithoutDiacritics ? PostgresFindAddressDAO.AdaptQueryText(searchText, true) : searchText);

                    string whereClause = $"{findAddress.UniqueKeyAttribute} IN (SELECT id FROM tm_ftmatch('{findAddress.TableName.Trim()}', '{findAddress.UniqueKeyAttribute.Trim()}', '{findAddress.SearchAttribute.Trim()}', " +
                                         $"'{searchText.Trim().Replace("'", "''")}', {findAddress.UserMaxCount ?? findAddress.MaxCount}))";
                    // The limit is sent both inside the tm_ftmatch call and as the record count of
                    // the request.
                    int resultRecordCount = findAddress.UserMaxCount ?? findAddress.MaxCount;

                    await findAddress.CancellationTokenSource?.CancelAsync();
                    findAddress.CancellationTokenSource = new CancellationTokenSource();
                    findAddress.Stopwatch = Stopwatch.StartNew();
                    try
                    {

                        findAddress.FulltextLayerQueryTask.Token = findAddress.Token;
                        var result = await findAddress.FulltextLayerQueryTask.ExecuteAndParse(whereClause, resultRecordCount, findAddress.CancellationTokenSource.Token);

                        _taskCount--;
                        IsBusy = false;

                        ClearErrorCount(findAddress);

                        TotalCount += result.Features.Count;

                        result.Features.ToList().Take(findAddress.UserMaxCount ?? findAddress.MaxCount).ForEach(feature =>
                        {
                            // The result's geometry type is copied onto each feature, because
                            // GetMapPointFromMapServerResult needs it to convert the raw geometry.
                            var geometryType = result.GeometryType;
                            feature.GeometryType = geometryType;

                            // The label comes from AddressAttribute when the feature has it,
                            // otherwise " - ".
                            var address = feature.Attributes.ContainsKey(findAddress.AddressAttribute) ? feature.Attributes[findAddress.AddressAttribute]?.ToString() : " - ";
                            var mapPoint = GetMapPointFromMapServerResult(feature, findAddress);
                            var index = result.Features.IndexOf(feature);

                            // Unlike the map-server paths, the feature's attributes are kept on
                            // the candidate.
                            var candidate = new
                                AddressCandidate(address, mapPoint, 100 - index, feature.Attributes);
                            // Geometry is set to the point, not the full feature shape, so drawing
                            // and zooming use that point.
                            var findAddressResult = new FindAddressResult(candidate)
                            {
                                Color = findAddress.Color,
                                Index = _properties.FindAddresses.IndexOf(findAddress),
                                Text = findAddress.DisplayName,
                                LocatorProfile = findAddress.LocatorProfile,
                                Description = findAddress.Description,
                                Scale = findAddress.Scale,
                                InfoLayerIds = findAddress.InfoLayersIDs,
                                RowDetailInfoLayerIds = findAddress.RowDetailInfoLayerIds,
                                Geometry = mapPoint,
                                GraphicsColor = findAddress.GraphicsColor
                            };
                            findAddressResult.Score = findAddressResult.AddressCandidate.Score;

                            PostProcessLocatorProfile(findAddressResult, findAddressResult.AddressCandidate, findAddress, null, feature.Attributes);
                            _dispatcher.BeginInvoke(() =>
                            {
                                FindAddressResults.Add(findAddressResult);
                                RefreshResultView();
                            });
                        });

                        _dispatcher.BeginInvoke(() => { MapVisualizer.ZoomToPointFeatures(); });
                    }
                    catch (TaskCanceledException)
                    {
                        // Cancellation counts the source down without notification or error count.
                        _taskCount--;
                        IsBusy = false;

                        _logger.LogDebug("FulltextLayer canceled: url:{0} ", findAddress.Url);
                        _operatorLogger.LogInformation($"FulltextLayer: {findAddress.DisplayName} - Dotaz zrušen; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                    }
                    catch (Exception ex)
                    {
                        _taskCount--;
                        IsBusy = false;

                        ShowNotification(findAddress.DisplayName);
                        SetError(findAddress);

                        _logger.LogError("FulltextLayer failed; error: {0}", ex.Message);
                        _operatorLogger.LogInformation($"FulltextLayer: {findAddress.DisplayName}; Vyhledávání: '{searchText}'; Chyba: '{ex?.Message ?? "Exception is null"}'; Čas: {findAddress.Stopwatch.ElapsedMilliseconds} ms");
                    }
                }
            }
        }

        /// <summary>
        /// Ziskani  Text pro Adresni bod a třídu
        /// </summary>
        private string GetAddressFromMapServerResult(FindResultItem feature, FindAddress findAddress)
        {
            // Label for a find result. An empty DisplayFieldName uses the matched value. A
            // DisplayFieldName containing braces is resolved as a template against the attributes.
            // Otherwise the attribute of that name is used, or the layer name when the feature
            // lacks it.
            var address = " - ";

            if (string.IsNullOrWhiteSpace(findAddress.DisplayFieldName))
            {
                address = feature.Value;
            }
            else if (findAddress.DisplayFieldName.Contains("{") && findAddress.DisplayFieldName.Contains("}"))
            {
                address = TemplateResolver.ResultTemplate(feature.Attributes, findAddress.DisplayFieldName);
            }
            else
            {
                var displayFieldName = !string.IsNullOrEmpty(findAddress.DisplayFieldName) ? findAddress.DisplayFieldName : findAddress.SelectedAddressField;
                if (feature.Attributes.ContainsKey(displayFieldName))
                {
                    address = feature.Attributes[displayFieldName]?.ToString();

                }
                else
                {
                    address = feature.LayerName;
                }
            }

            return address;
        }

        /// <summary>
        /// Label for a query feature. It uses the attribute named by DisplayFieldName, or by
        /// SelectedAddressField when that is empty, and " - " when the feature lacks it. Templates
        /// are not resolved here.
        /// </summary>
        private string GetAddressFromMapServerResult(Feature feature, FindAddress findAddress)
        {
            var address = " - ";

            var displayFieldName = !string.IsNullOrEmpty(findAddress.DisplayFieldName) ? findAddress.DisplayFieldName : findAddress.SelectedAddressField;
            if (feature.Attributes.ContainsKey(displayFieldName))
            {
                address = feature.Attributes[displayFieldName]?.ToString();
            }

            return address;
        }


        /// <summary>
        /// Ziskani Mapveho bodu pro Adresni bod a třídu
        /// </summary>
        private MapPoint GetMapPointFromMapServerResult(IMapServerFeature feature, FindAddress findAddress)
        {
            // Point for a find or fulltext result, tried in this order: XAttribute and YAttribute
            // through the coordinate normalizer, a point geometry, FieldX and FieldY by EpsgCodes,
            // then a polygon's label point or a polyline's first vertex, and finally (0, 0).
            if (!string.IsNullOrWhiteSpace(findAddress.XAttribute) && !string.IsNullOrWhiteSpace(findAddress.YAttribute))
            {
                // Načtení x a y souřadnice z atributů
                if (double.TryParse(feature.Attributes[findAddress.XAttribute]?.ToString(), out double x))
                {
                    if (double.TryParse(feature.Attributes[findAddress.YAttribute]?.ToString(), out double y))
                    {
                        // Both values must parse as doubles; otherwise the method moves on to the
                        // geometry checks.
                        return CoordinateNormalizer.ConvertToSjtskAsMapPoint(x, y);
                    }
                }
            }

            // The raw geometry is converted once and reused by the polygon and polyline checks
            // below.
            var geometry = GeometryConverter.GetGeometry(feature.Geometry, feature.GeometryType);

            if (geometry is Esri.ArcGISRuntime.Geometry.MapPoint)
            {
                return geometry as Esri.ArcGISRuntime.Geometry.MapPoint;
            }

            // Both field names must be set, both attributes present and non-null, and both must
            // parse; otherwise the method falls through to the shape checks.
            if (findAddress.FieldY != null && findAddress.FieldX != null)
            {
                if (feature.Attributes.ContainsKey(findAddress.FieldX) && feature.Attributes.ContainsKey(findAddress.FieldY))
                {
                    var xs = feature.Attributes[findAddress.FieldX];
                    var ys = feature.Attributes[findAddress.FieldY];

                    if (ys != null && xs != null)
                    {
                        if (double.TryParse(xs.ToString(), out var x) && double.TryParse(ys.ToString(), out var y))
                        {
                            // WGS84 values are converted into the S_JTSK05 modified system.
                            // S_JTSK05_Modif_East_North values are negated and swapped, so x
                            // 1100000 and y 600000 give (-600000, -1100000). S_JTSK_East_North
                            // values are used as they are.
                            switch (findAddress.EpsgCodes)
                            {
                                case EPSGCodes.WGS84:
                                    var arr = WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.Convert(new[] { x, y }, WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.EPSGCodes.WGS84, WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.EPSGCodes.S_JTSK05_Modif_East_North);
                                    return new MapPoint(arr[0], arr[1]);
                                case EPSGCodes.S_JTSK05_Modif_East_North:
                                    return new MapPoint(-y, -x);
                                case EPSGCodes.S_JTSK_East_North:
                                    return new MapPoint(x, y);
                                default:
                                    // Any other code gives (0, 0) without trying the geometry.
                                    return new MapPoint(0.0, 0.0);
                            }
                        }
                    }
                }
            }

            // Polygons use GeometryEngine.LabelPoint, which lies inside the shape even when the
            // shape is concave.
            if (geometry is Polygon polygon && (polygon.Parts?.FirstOrDefault()?.Points?.ToList() != null))
            {
                return FindCentroid(geometry as Polygon);
            }

            // Polylines use their first vertex.
            if (geometry is Polyline line && (line.Parts?.FirstOrDefault()?.Points.FirstOrDefault() != null))
            {
                return line.Parts.FirstOrDefault().Points.FirstOrDefault();
            }

            // (0, 0) marks that no position could be found.
            return new MapPoint(0.0, 0.0);
        }

        /// <summary>
        /// Ziskani Mapveho bodu pro Adresni bod a třídu
        /// </summary>
        private MapPoint GetMapPointFromMapServerResult(Feature feature, FindAddress findAddress)
        {
            // Same order as the other overload, without the XAttribute and YAttribute step, and
            // using the feature's runtime geometry directly.
            var geometry = feature.Geometry;

            if (geometry is Esri.ArcGISRuntime.Geometry.MapPoint)
            {
                return geometry as Esri.ArcGISRuntime.Geometry.MapPoint;
            }

            if (findAddress.FieldY != null && findAddress.FieldX != null)
            {
                if (feature.Attributes.ContainsKey(findAddress.FieldX) && feature.Attributes.ContainsKey(findAddress.FieldY))
                {
                    var xs = feature.Attributes[findAddress.FieldX];
                    var ys = feature.Attributes[findAddress.FieldY];

                    if (ys != null && xs != null)
                    {
                        if (double.TryParse(xs.ToString(), out var x) && double.TryParse(ys.ToString(), out var y))
                        {
                            switch (findAddress.EpsgCodes)
                            {
                                case EPSGCodes.WGS84:
                                    var arr = WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.Convert(new[] { x, y }, WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.EPSGCodes.WGS84, WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.EPSGCodes.S_JTSK05_Modif_East_North);
                                    return new MapPoint(arr[0], arr[1]);
                                case EPSGCodes.S_JTSK05_Modif_East_North:
                                    return new MapPoint(-y, -x);
                                case EPSGCodes.S_JTSK_East_North:
                                    return new MapPoint(x, y);
                                default:
                                    return new MapPoint(0.0, 0.0);
                            }
                        }
                    }
                }
            }

            if (geometry is Polygon polygon && (polygon.Parts?.FirstOrDefault()?.Points?.ToList() != null))
            {
                return FindCentroid(geometry as Polygon);
            }

            if (geometry is Polyline line && (line.Parts?.FirstOrDefault()?.Points.FirstOrDefault() != null))
            {
                return line.Parts.FirstOrDefault().Points.FirstOrDefault();
            }

            return new MapPoint(0.0, 0.0);
        }


        private MapPoint FindCentroid(Polygon polygon)
        {
            // Returns the label point, not the arithmetic centroid.
            return GeometryEngine.LabelPoint(polygon);
        }

        /// <summary>
        /// Accepts every known profile and leaves the parameters untouched. Any other value throws
        /// ArgumentOutOfRangeException, so a new LocatorProfile has to be listed here before the
        /// locator paths can run.
        /// </summary>
        private void PreProcessLocatorProfile(FindAddress findAddress, GeocodeParameters addressParams)
        {
            switch (findAddress.LocatorProfile)
            {
                case LocatorProfile.Normal:
                case LocatorProfile.Nisizs:
                case LocatorProfile.Welnevel:
                case LocatorProfile.Database:
                case LocatorProfile.MapServer:
                case LocatorProfile.MapServerQuery:
                case LocatorProfile.FulltextLayerPostgres:
                case LocatorProfile.SystemDataCollection:
                case LocatorProfile.Json:
                case LocatorProfile.GeocodeArcGis:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Fills Results, seven display columns: label or address, village, district, region,
        /// source or type name, part of village, and note. It also sets SourceText per profile. The
        /// switch reads the profile stored on the result, not the one on findAddress. An unknown
        /// profile throws.
        /// </summary>
        private void PostProcessLocatorProfile(FindAddressResult findAddressResult, AddressCandidate addressCandidate, FindAddress findAddress, Feature feature = null, IDictionary<string, object> attributes = null, FindResultItem findResultItem = null)
        {
            string village = null;
            string count = null;
            string partVillage = null;
            string district = null;
            string region = null;
            string address = null;
            string poiType = null;
            switch (findAddressResult.LocatorProfile)
            {
                case LocatorProfile.Normal:
                    findAddressResult.Results = new List<string?> { addressCandidate.Label, null, null, null, findAddress.DisplayName, null, null };
                    break;
                // Nisizs reads named candidate attributes, with "-" where one is missing.
                case LocatorProfile.Nisizs:

                    partVillage = GetAttributeAsString(addressCandidate.Attributes, "castObceNazev");
                    village = GetAttributeAsString(addressCandidate.Attributes, "obecNazev");
                    district = GetAttributeAsString(addressCandidate.Attributes, "okresNazev");
                    region = GetAttributeAsString(addressCandidate.Attributes, "krajNazev");
                    poiType = GetAttributeAsString(addressCandidate.Attributes, "poiType");

                    findAddressResult.Results = new List<string?> { addressCandidate.Label, village, district, region, poiType, partVillage, null };
                    findAddressResult.SourceText += $"NISIZS";

                    // Inverts the locator score. A candidate score of 20 becomes 80, replacing the
                    // Score set when the result was created.
                    findAddressResult.Score = 100 - addressCandidate.Score;
                    break;
                case LocatorProfile.Welnevel:
                    findAddressResult.SourceText += $"T-Mapy";
                    findAddressResult.Results = new List<string?> { addressCandidate.Label, null, null, null, findAddress.DisplayName, null, null };
                    break;
                case LocatorProfile.Database:
                    findAddressResult.SourceText += $"databáze";
                    break;
                case LocatorProfile.MapServer:
                    // An attribute name that is set but missing on the feature gives " - "; an
                    // unset name leaves the column null.
                    if (attributes != null)
                    {
                        if (!string.IsNullOrWhiteSpace(findAddress.AddressAttribute))
                        {
                            address = WELNEVEL.Commons.Utils.TemplateResolver.TemplateResolver.ResultTemplate(attributes, findAddress.AddressAttribute);
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.VillageAttribute))
                        {
                            village = attributes.ContainsKey(findAddress.VillageAttribute) ? attributes[findAddress.VillageAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.DistrictAttribute))
                        {
                            district = attributes.ContainsKey(findAddress.DistrictAttribute) ? attributes[findAddress.DistrictAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.PartVillageAttribute))
                        {
                            partVillage = attributes.ContainsKey(findAddress.PartVillageAttribute) ? attributes[findAddress.PartVillageAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.NoteAttributeTemplate))
                        {
                            count = WELNEVEL.Commons.Utils.TemplateResolver.TemplateResolver.ResultTemplate(attributes, findAddress.NoteAttributeTemplate);
                        }
                    }

                    findAddressResult.SourceText += $"map server find";

                    // The fifth column shows the find item's layer name, which is null when no
                    // find item is passed.
                    findAddressResult.Results = new List<string?> { addressCandidate.Label, village, district, null, findResultItem?.LayerName, partVillage, count };
                    break;
                case LocatorProfile.MapServerQuery:
                    findAddressResult.SourceText += $"map server query";

                    if (attributes != null)
                    {
                        if (!string.IsNullOrWhiteSpace(findAddress.AddressAttribute))
                        {
                            address = WELNEVEL.Commons.Utils.TemplateResolver.TemplateResolver.ResultTemplate(attributes, findAddress.AddressAttribute);
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.VillageAttribute))
                        {
                            village = attributes.ContainsKey(findAddress.VillageAttribute) ? attributes[findAddress.VillageAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.DistrictAttribute))
                        {
                            district = attributes.ContainsKey(findAddress.DistrictAttribute) ? attributes[findAddress.DistrictAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.PartVillageAttribute))
                        {
                            partVillage = attributes.ContainsKey(findAddress.PartVillageAttribute) ? attributes[findAddress.PartVillageAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.NoteAttributeTemplate))
                        {
                            count = WELNEVEL.Commons.Utils.TemplateResolver.TemplateResolver.ResultTemplate(attributes, findAddress.NoteAttributeTemplate);
                        }
                    }

                    findAddressResult.Results = new List<string?> { addressCandidate.Label, village, district, null, findAddress.DisplayName, partVillage, count };
                    break;
                case LocatorProfile.SystemDataCollection:
                    // SystemDataCollection and Json assign SourceText instead of appending to it,
                    // and the fifth column takes the collection's own display name.
                    findAddressResult.SourceText = "System data";
                    findAddressResult.Results = new List<string?> { addressCandidate.Label, null, null, null, findAddress.SystemDataCollection.DisplayName, null, null };
                    break;
                case LocatorProfile.FulltextLayerPostgres:
                    findAddressResult.SourceText += "fulltext layer";

                    if (attributes != null)
                    {
                        if (!string.IsNullOrWhiteSpace(findAddress.AddressAttribute))
                        {
                            address = WELNEVEL.Commons.Utils.TemplateResolver.TemplateResolver.ResultTemplate(attributes, findAddress.AddressAttribute);
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.VillageAttribute))
                        {
                            village = attributes.ContainsKey(findAddress.VillageAttribute) ? attributes[findAddress.VillageAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.DistrictAttribute))
                        {
                            district = attributes.ContainsKey(findAddress.DistrictAttribute) ? attributes[findAddress.DistrictAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.PartVillageAttribute))
                        {
                            partVillage = attributes.ContainsKey(findAddress.PartVillageAttribute) ? attributes[findAddress.PartVillageAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.NoteAttributeTemplate))
                        {
                            count = WELNEVEL.Commons.Utils.TemplateResolver.TemplateResolver.ResultTemplate(attributes, findAddress.NoteAttributeTemplate);
                        }
                    }

                    // Fulltext results show the resolved address template in the first column, not
                    // the candidate label. It is null when AddressAttribute is unset.
                    findAddressResult.Results = new List<string?> { address, village, district, null, findAddress.DisplayName, partVillage, count };
                    break;
                case LocatorProfile.Json:
                    if (attributes != null)
                    {
                        if (!string.IsNullOrWhiteSpace(findAddress.VillageAttribute))
                        {
                            village = attributes.ContainsKey(findAddress.VillageAttribute) ? attributes[findAddress.VillageAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.DistrictAttribute))
                        {
                            district = attributes.ContainsKey(findAddress.DistrictAttribute) ? attributes[findAddress.DistrictAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.PartVillageAttribute))
                        {
                            partVillage = attributes.ContainsKey(findAddress.PartVillageAttribute) ? attributes[findAddress.PartVillageAttribute]?.ToString() : " - ";
                        }

                        if (!string.IsNullOrWhiteSpace(findAddress.NoteAttributeTemplate))
                        {
                            count = WELNEVEL.Commons.Utils.TemplateResolver.TemplateResolver.ResultTemplate(attributes, findAddress.NoteAttributeTemplate);
                        }
                    }

                    findAddressResult.SourceText = "Json";
                    findAddressResult.Results = new List<string?> { addressCandidate.Label, village, district, null, findAddress.DisplayName, partVillage, count };
                    
                    break;
                case LocatorProfile.GeocodeArcGis:
                    findAddressResult.Results = new List<string?> { addressCandidate.Label, null, null, null, findAddress.DisplayName, null, null };

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns "-" for a missing key or a null value. A missing "obecNazev" gives "-", and 42
        /// gives "42".
        /// </summary>
        public string GetAttributeAsString(Dictionary<string, object> attributes, string key)
        {
            return attributes.TryGetValue(key, out var value) && value != null ? value.ToString() : "-";
        }

        /// <summary>
        /// Fetches one Nisizs feature by id from the layer NisizsGeometriesUrl/poiTypeId, for
        /// example base plus "/4". It returns null when any input is blank, when the table does not
        /// load, when nothing matches, when cancelled or on error.
        /// </summary>
        public async Task<Feature> FindGraphicNisizsAsync(string id, string poiTypeId)
        {
            _logger.LogDebug("id:" + id + " poiTypeId:" + poiTypeId);
            Feature result = null;
            if (!String.IsNullOrWhiteSpace(id) && !String.IsNullOrWhiteSpace(poiTypeId) && !string.IsNullOrWhiteSpace(_properties.NisizsGeometriesUrl))
            {
                // The id is compared as a quoted string, with single quotes doubled.
                QueryParameters queryParameters = new QueryParameters { ReturnGeometry = true, WhereClause = "ObjectId = '" + id.Replace("'", "''") + "'" };

                var layerUrl = _properties.NisizsGeometriesUrl + @"/" + poiTypeId;
                var featureLayer = new FeatureLayer(new Uri(layerUrl));

                // Cancels the lookup still in flight from an earlier call before replacing the
                // token source.
                if (GeometryNisizsCancellationTokenSource != null)
                {
                    await GeometryNisizsCancellationTokenSource?.CancelAsync();
                }

                GeometryNisizsCancellationTokenSource = new CancellationTokenSource();
                try
                {
                    // The table has to be loaded before it can be queried; a failed load returns
                    // null without querying.
                    await featureLayer.FeatureTable.LoadAsync();
                    // Check for load errors
                    if (featureLayer.FeatureTable.LoadStatus != LoadStatus.Loaded)
                    {
                        _logger.LogError("FeatureTable failed to load.");
                        return null;
                    }

                    var queryResult = await featureLayer.FeatureTable.QueryFeaturesAsync(queryParameters, GeometryNisizsCancellationTokenSource.Token);
                    _logger.LogDebug(" completed");

                    // Only the first matching feature is used.
                    Feature graphic = queryResult.FirstOrDefault();
                    _logger.LogDebug(" graphic:" + graphic?.Geometry?.GetType().Name);

                    if (graphic != null)
                    {
                        result = graphic;
                    }
                }
                catch (TaskCanceledException)
                {
                    // A lookup cancelled by a newer call returns null quietly.
                    _logger.LogDebug("task cancel");
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error finding graphic");
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a geometry from the candidate's "shpJson" attribute: a dictionary holding "rings"
        /// for a polygon or "paths" for a polyline, each a list of [x, y] lists in the
        /// DefaultSpatialReference WKID. It returns null when the attribute is missing or is not in
        /// this form.
        /// </summary>
        private Geometry GetGeometryWelnevel(FindAddressResult addressResult)
        {
            if (addressResult?.AddressCandidate != null && addressResult.AddressCandidate.Attributes.ContainsKey("shpJson"))
            {
                if (addressResult.AddressCandidate.Attributes["shpJson"] is Dictionary<string, object> jsonData)
                {
                    Geometry geom = null;
                    List<object> ringsOrPaths = null;

                    // "rings" is checked first, so data with both keys becomes a polygon.
                    if (jsonData.TryGetValue("rings", out var rings))
                    {
                        ringsOrPaths = rings as List<object>;
                    }
                    else if (jsonData.TryGetValue("paths", out var paths))
                    {
                        ringsOrPaths = paths as List<object>;
                    }

                    if (ringsOrPaths != null)
                    {
                        // geom is replaced on each ring or path, so the result holds only the last
                        // one. For example, rings [[[0,0],[0,1],[1,1]]] yield a polygon of three
                        // points.
                        foreach (var ring in ringsOrPaths)
                        {
                            var geoRings = new PointCollection();
                            if (ring is List<object> points)
                            {
                                foreach (var pt in points)
                                {
                                    // Coordinate lists with fewer than two numbers are skipped;
                                    // extra values after x and y are ignored.
                                    if (pt is List<object> coords && coords.Count > 1)
                                    {
                                        var x = Convert.ToDouble(coords[0]);
                                        var y = Convert.ToDouble(coords[1]);
                                        var mapPoint = new MapPoint(x, y, SpatialReference.Create(DefaultSpatialReference));
                                        geoRings.Add(mapPoint);
                                    }
                                }
                            }

                            if (jsonData.ContainsKey("rings"))
                            {
                                geom = new Polygon(geoRings, SpatialReference.Create(DefaultSpatialReference));
                            }
                            else if (jsonData.ContainsKey("paths"))
                            {
                                geom = new Polyline(geoRings, SpatialReference.Create(DefaultSpatialReference));
                            }
                        }

                        // An empty ring list returns null here.
                        return geom;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the shape layer, then draws the selection's geometry if there is one. Nisizs
        /// results without geometry load their feature first and build the row detail from its
        /// attributes. Welnevel results without geometry parse shpJson. Other profiles draw
        /// whatever geometry they already carry.
        /// </summary>
        private async Task DrawShapes()
        {
            _logger.LogDebug("");
            MapVisualizer.ShapeGraphicsLayer.Graphics.Clear();

            if (SelectedFindAddressResult == null)
            {
                return;
            }

            switch (SelectedFindAddressResult.LocatorProfile)
            {
                // Pro Nisizs musim naloadovat geometrii
                case LocatorProfile.Normal:
                    break;
                // The guard means a Nisizs result that already has geometry skips loading and is
                // drawn directly.
                case LocatorProfile.Nisizs when SelectedFindAddressResult.Geometry == null:
                    try
                    {
                        Feature graphic = await GetNizizsGraphicAsync(SelectedFindAddressResult);
                        SelectedFindAddressResult.Geometry = graphic?.Geometry;
                        SelectedFindAddressResult.NisAttributes = graphic?.Attributes;
                        // Row detail is built only when the loaded feature has attributes;
                        // NisAttributes is set even when the feature is null.
                        if (graphic != null && graphic.Attributes.Any())
                        {
                            GetRowDetail(SelectedFindAddressResult);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error draw shapes");
                    }

                    break;
                case LocatorProfile.Welnevel:
                    if (SelectedFindAddressResult.Geometry == null)
                    {
                        //jestli je z databaze - geometry v atrubutech shpJson
                        SelectedFindAddressResult.Geometry = GetGeometryWelnevel(SelectedFindAddressResult);
                    }

                    break;
                case LocatorProfile.Database:
                    break;
            }

            // The selection is read again after the await, since it can have changed or been
            // cleared meanwhile.
            if (SelectedFindAddressResult?.Geometry != null)
            {
                MapVisualizer.CreateGraphicForGeometry(SelectedFindAddressResult);
            }
        }


        /// <summary>
        /// Finds a geometry for a Nisizs result. It first tries the result's own id and poiTypeId.
        /// When poiTypeId is absent or at most 10, it then falls back to the street, zsj,
        /// part-of-village and village codes, stopping at the first hit. It stores the geometry on
        /// the result and returns the feature from the last lookup made.
        /// </summary>
        private async Task<Feature> GetNizizsGraphicAsync(FindAddressResult addressResult)
        {
            _logger.LogDebug("Address:" + addressResult?.AddressCandidate?.Label);
            // Attribute values are read as objects and passed on as strings; a missing key becomes
            // null, which FindGraphicNisizsAsync treats as blank.
            var poiTypeId = addressResult.AddressCandidate.Attributes.ContainsKey("poiTypeId") ? addressResult.AddressCandidate.Attributes["poiTypeId"] : null;
            var id = addressResult.AddressCandidate.Attributes.ContainsKey("id") ? addressResult.AddressCandidate.Attributes["id"] : null;

            Feature graphic = null;
            // If the result already has geometry, no lookup is made and null is returned.
            if (addressResult.Geometry == null)
            {
                graphic = await FindGraphicNisizsAsync(id?.ToString(), poiTypeId?.ToString());
                addressResult.Geometry = graphic?.Geometry;
            }

            // poiTypeId "5" allows the fallbacks, while "12" does not. A non-numeric value makes
            // int.Parse throw, which both callers catch and log.
            if (poiTypeId == null || int.Parse(poiTypeId.ToString()) <= 10)
            {
                if (addressResult.Geometry == null)
                {
                    id = addressResult.AddressCandidate.Attributes.ContainsKey("uliceKod") ? addressResult.AddressCandidate.Attributes["uliceKod"] : null;
                    graphic = await FindGraphicNisizsAsync(id?.ToString(), PoiTypeIdUliceKod);
                    addressResult.Geometry = graphic?.Geometry;
                }

                if (addressResult.Geometry == null)
                {
                    id = addressResult.AddressCandidate.Attributes.ContainsKey("zsjKod") ? addressResult.AddressCandidate.Attributes["zsjKod"] : null;
                    graphic = await FindGraphicNisizsAsync(id?.ToString(), PoiTypeIdZsjKod);
                    addressResult.Geometry = graphic?.Geometry;
                }

                if (addressResult.Geometry == null)
                {
                    id = addressResult.AddressCandidate.Attributes.ContainsKey("castObceKod") ? addressResult.AddressCandidate.Attributes["castObceKod"] : null;
                    graphic = await FindGraphicNisizsAsync(id?.ToString(), PoiTypeIdCastObceKod);
                    addressResult.Geometry = graphic?.Geometry;
                }

                if (addressResult.Geometry == null)
                {
                    id = addressResult.AddressCandidate.Attributes.ContainsKey("obecKod") ? addressResult.AddressCandidate.Attributes["obecKod"] : null;
                    graphic = await FindGraphicNisizsAsync(id?.ToString(), PoiTypeIdObecKod);
                    addressResult.Geometry = graphic?.Geometry;
                }
            }

            return graphic;
        }

        /// <summary>
        /// Test a naloadovani InfoLayers v tabControl pro InfoResults
        /// </summary>
        private async void LoadInfoResultAsync()
        {
            // Run by _findInfoThrottleTimer using the selection current at that moment. It queries
            // the info layers at the result's X and Y, builds one tab per returned layer, stores
            // the tabs on the result so the same result is not loaded again, and sets
            // SelectedTabIndex to 0 so the view shows them.
            FindAddressResult result = SelectedFindAddressResult;
            // Results without info layers load nothing.
            if (result == null || result.InfoLayerIds == null || !result.InfoLayerIds.Any())
            {
                _logger.LogDebug("- result.InfoLayerIds = null || !result.InfoLayerIds.Any()");
                return;
            }

            // Cancels a still-running load before starting this one.
            _findinfoCancellationTokenSource?.Cancel();
            _findinfoCancellationTokenSource = new CancellationTokenSource();


            Dictionary<string, List<Dictionary<string, string>>> infoResults = await _infoLayers.GetInfoResultsAsync(new MapPoint(result.X, result.Y),
                result.InfoLayerIds, _findinfoCancellationTokenSource.Token);

            // Stores nothing if cancellation was requested on the current token source, so a stale
            // answer does not overwrite newer tabs.
            if (_findinfoCancellationTokenSource.Token.IsCancellationRequested)
            {
                _logger.LogDebug("- Token.IsCancellationRequested");
                return;
            }

            var tabItemsList = new List<RadTabItem>();

            infoResults.ForEach(p => { tabItemsList.Add(new InfoResultTabControl { Header = p.Key, Values = p.Value }); });

            result.InfoResults = tabItemsList;
            SelectedTabIndex = 0; //vyvolani eventu pro naloadovani v gui
        }

        /// <summary>
        /// Raises an error notification naming the failed source, routed by the configured
        /// notification target.
        /// </summary>
        private void ShowNotification(string displayName)
        {
            _notificationManager?.AddNotification("Hledání", $"Hledání v {displayName} skončilo chybou", NotificationTypeEnum.Error, _properties.Notification);
        }

        /// <summary>
        /// Counts consecutive failures per source; ClearErrorCount resets the count on success.
        /// From the tenth failure on, a standalone application disables the source and notifies. A
        /// plugin application only writes a log notice at 10, 20, 30 and so on, so failure 11 logs
        /// nothing.
        /// </summary>
        private void SetError(FindAddress findAddress)
        {
            findAddress.ErrorCount++;
            if (findAddress.ErrorCount > 9)
            {
                if (_controlManager.ApplicationType == ApplicationType.StandAlone)
                {
                    findAddress.IsUse = false;
                    _notificationManager.AddNotification("Chyba vyhledávání", $"Vyhledávání '{findAddress.DisplayName}' opakovaně končí chybou a bude vypnuto.", NotificationTypeEnum.Error, _properties.Notification);
                }
                else if (_controlManager.ApplicationType == ApplicationType.Plugin && findAddress.ErrorCount % 10 == 0)
                {
                    _notificationManager.AddNotification("Chyba vyhledávání", $"Vyhledávání '{findAddress.DisplayName}' skončilo 10x chybou", NotificationTypeEnum.Error, NotificationTargetEnum.Log);
                }
            }
        }

        private void ClearErrorCount(FindAddress findAddress)
        {
            findAddress.ErrorCount = 0;
        }

        /// <summary>
        /// Reads the search text as a pair of coordinates and replaces the list with one result at
        /// that point. It accepts two space-separated tokens of at least MinCoordsLength characters
        /// each. Numbers within ±180 are treated as degrees and converted; anything else is taken
        /// as planar values.
        /// </summary>
        private void DoFindCoords(FindAddress findAddress)
        {
            FindAddressResults.Clear();
            MapVisualizer.ShapeGraphicsLayer.Graphics.Clear();

            if (SearchText != null)
            {
                // Commas become dots first, so "50,08 14,42" parses. "50.08,14.42" is one token
                // and gives no result.
                string[] coordsTmp = SearchText.Replace(',', '.').Trim().Split(' ');
                bool isWGS = false;
                if (coordsTmp.Length == 2)
                {
                    if (coordsTmp[0].Length >= MinCoordsLength && coordsTmp[1].Length >= MinCoordsLength)
                    {
                        var tmpX = StringToSJTSK(coordsTmp[0]);
                        var tmpY = StringToSJTSK(coordsTmp[1]);

                        if (tmpY != null && tmpX != null)
                        {
                            // Two positive plain numbers are negated and swapped, so 600000
                            // 1100000 become -1100000 and -600000.
                            if (tmpY > 0 && tmpX > 0)
                            {
                                (tmpX, tmpY) = (-tmpY, -tmpX);

                            }
                            // After that swap, values between -180 and 180 on both axes are
                            // treated as degrees.
                            if (tmpY < 180 && tmpX < 180 && tmpY > -180 && tmpX > -180)
                            {
                                isWGS = true;
                            }
                        }
                        else
                        {
                            // Text that does not parse as plain numbers, such as
                            // degree-minute-second strings, is parsed as degrees.
                            isWGS = true;
                        }

                        if (isWGS)
                        {
                            tmpX = StringToWGS(coordsTmp[0]);
                            tmpY = StringToWGS(coordsTmp[1]);
                        }

                        if (tmpY != null && tmpX != null)
                        {
                            double[] y1X1 = new double[0];

                            if (isWGS)
                            {
                                // For degrees the smaller value becomes X. "50.08 14.42" is
                                // re-parsed as 50.08 and 14.42, then swapped to X 14.42 and Y
                                // 50.08 before conversion.
                                if (tmpY < tmpX)
                                {
                                    (tmpX, tmpY) = (tmpY, tmpX);
                                }

                                CoordinateNormalizer.ConvertToSjtsk(tmpX.Value, tmpY.Value, out double x, out double y);
                                y1X1 = new[] { x, y };
                            }
                            else
                            {
                                // For planar values the larger becomes X. -1100000 and -600000 end
                                // as X -600000, Y -1100000.
                                if (tmpX < tmpY)
                                {
                                    (tmpX, tmpY) = (tmpY, tmpX);
                                }
                            }

                            MapPoint point = (y1X1.Length > 1 && isWGS) ? new MapPoint(y1X1[0], y1X1[1]) : new MapPoint(tmpX.Value, tmpY.Value);
                            // The result has score 0 and Id "1", and counts once toward
                            // TotalCount. It is added directly and zoomed to without the
                            // dispatcher.
                            var candidate = new AddressCandidate(SearchText ?? "", point, 0, new Dictionary<string, object> { { "Id", "1" } });
                            TotalCount++;
                            var findAddressResult = new FindAddressResult(candidate)
                            {
                                Id = "1",
                                Color = findAddress.Color,
                                Text = findAddress.DisplayName,
                                GraphicsColor = findAddress.GraphicsColor
                            };
                            PostProcessLocatorProfile(findAddressResult, candidate, findAddress);
                            FindAddressResults.Add(findAddressResult);
                            RefreshResultView();
                            MapVisualizer.ZoomToPointFeatures();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strips leading and trailing dots and parses with the invariant culture, returning null
        /// when the text is not a number.
        /// </summary>
        private double? StringToSJTSK(string number)
        {
            // Trimming dots lets a trailing full stop after a number still parse.
            number = number.Trim('.');
            if (double.TryParse(number, NumberStyles.Any, CultureInfo.InvariantCulture, out double numberValue))
            {
                return numberValue;
            }

            return null;
        }

        /// <summary>
        /// Parses a degree value, optionally with minutes and seconds marked by °, ' and ". Leading
        /// and trailing dots are removed, then N, then E. For example, 50°5'30" gives 50 + 5/60 +
        /// 30/3600 ≈ 50.0917, and "14.42E" gives 14.42. It returns null when any part fails to
        /// parse, and 0 for empty text.
        /// </summary>
        private double? StringToWGS(string number)
        {
            _logger.LogDebug("+ {0}", number);
            // The trims run in sequence, so "50N." loses the dot and then the N.
            number = number.Trim('.').Trim('N').Trim('E');
            string deg = null;
            string min = null;
            string sec = null;

            double numberValue = 0;

            if (number.Length > 0)
            {
                var degTmp = number.Split('°');

                if (degTmp.Length > 0)
                {
                    deg = degTmp[0];
                }

                if (degTmp.Length > 1)
                {
                    var minTmp = degTmp[1].Split('\'');

                    if (minTmp.Length > 0)
                    {
                        min = minTmp[0];
                    }

                    if (minTmp.Length > 1)
                    {
                        var secTmp = minTmp[1].Split('"');

                        if (secTmp.Length > 0)
                        {
                            sec = secTmp[0];
                        }
                    }
                }
            }


            // Minutes are added only when the degree part parsed. Text without ° is read entirely
            // as degrees.
            if (deg != null && !string.IsNullOrEmpty(deg))
            {
                if (double.TryParse(deg, NumberStyles.Any, CultureInfo.InvariantCulture, out double degValue))
                {
                    numberValue = degValue;

                    if (min != null && !string.IsNullOrEmpty(min))
                    {
                        if (double.TryParse(min, NumberStyles.Any, CultureInfo.InvariantCulture, out double minValue))
                        {
                            numberValue += (minValue / 60);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                else
                {
                    return null;
                }

                if (sec != null && !string.IsNullOrEmpty(sec))
                {
                    if (double.TryParse(sec, NumberStyles.Any, CultureInfo.InvariantCulture, out double secValue))
                    {
                        numberValue += (secValue / 3600);
                    }
                    else
                    {
                        return null;
                    }
                }

            }

            return numberValue;
        }

        /// <summary>
        /// Zooms the map to the selection by profile. Nisizs and Welnevel results first try to get
        /// a geometry and zoom to a point at the result's scale or to an enlarged extent. All
        /// others zoom to the result's X and Y at its scale. The plugin is then told which result
        /// was zoomed to.
        /// </summary>
        public async void ZoomToSelected()
        {
            if (SelectedFindAddressResult != null)
            {
                switch (SelectedFindAddressResult.LocatorProfile)
                {
                    case LocatorProfile.Normal:
                        _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                            SelectedFindAddressResult.Scale);
                        break;
                    case LocatorProfile.Nisizs:
                        // Loads a missing geometry the same way DrawShapes does; a failure is
                        // logged and the code below falls back to X and Y.
                        if (SelectedFindAddressResult.Geometry == null)
                        {
                            try
                            {
                                Feature graphic = await GetNizizsGraphicAsync(SelectedFindAddressResult);
                                SelectedFindAddressResult.Geometry = graphic?.Geometry;
                            }
                            catch (Exception e)
                            {
                                _logger.LogError(e, " Error zoom to selected");
                            }
                        }

                        if (SelectedFindAddressResult?.Geometry?.Extent != null)
                        {
                            if (SelectedFindAddressResult.Geometry is MapPoint)
                            {
                                MapPoint point = SelectedFindAddressResult.Geometry as MapPoint;
                                _mapPlugin.ZoomToAsync(point.X, point.Y, SelectedFindAddressResult.Scale);
                            }
                            else
                            {
                                _mapPlugin.ZoomToAsync(SelectedFindAddressResult.Geometry.Extent.Expand(1.2));
                            }
                        }
                        else if (SelectedFindAddressResult != null && Math.Abs(SelectedFindAddressResult.X) > 0 && Math.Abs(SelectedFindAddressResult.Y) > 0)
                        {
                            // Without geometry, a Nisizs zoom happens only when both X and Y are
                            // non-zero, so a result without position does not zoom to the origin.
                            _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                                SelectedFindAddressResult.Scale);
                        }

                        break;
                    case LocatorProfile.Welnevel:
                        if (SelectedFindAddressResult.Geometry == null)
                        {
                            SelectedFindAddressResult.Geometry = GetGeometryWelnevel(SelectedFindAddressResult);
                        }

                        if (SelectedFindAddressResult?.Geometry?.Extent != null)
                        {
                            if (SelectedFindAddressResult.Geometry is MapPoint)
                            {
                                MapPoint point = SelectedFindAddressResult.Geometry as MapPoint;
                                _mapPlugin.ZoomToAsync(point.X, point.Y, SelectedFindAddressResult.Scale);
                            }
                            else
                            {
                                _mapPlugin.ZoomToAsync(SelectedFindAddressResult.Geometry.Extent.Expand(1.2));
                            }
                        }
                        else
                        {
                            // Welnevel results zoom to X and Y even when both are zero.
                            _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                                SelectedFindAddressResult.Scale);
                        }

                        break;
                    case LocatorProfile.Database:
                        _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                            SelectedFindAddressResult.Scale);
                        break;
                    case LocatorProfile.MapServer:
                    case LocatorProfile.MapServerQuery:
                        if (SelectedFindAddressResult?.Geometry?.Extent != null && !(SelectedFindAddressResult.Geometry is MapPoint))
                        {
                            _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                                SelectedFindAddressResult.Scale);
                        }
                        else
                        {
                            _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                                SelectedFindAddressResult.Scale);
                        }

                        break;
                    case LocatorProfile.SystemDataCollection:
                    case LocatorProfile.Json:
                        _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                            SelectedFindAddressResult.Scale);
                        break;
                    case LocatorProfile.GeocodeArcGis:
                        _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                            SelectedFindAddressResult.Scale);
                        break;
                    case LocatorProfile.FulltextLayerPostgres:
                        _mapPlugin.ZoomToAsync(SelectedFindAddressResult.X, SelectedFindAddressResult.Y,
                            SelectedFindAddressResult.Scale);
                        break;
                }

                // Raised after every zoom request, with the result's Uuid.
                _spatialInfoPlugin.ZoomToFindAddressInvoke(SelectedFindAddressResult.Uuid);
            }
        }

        /// <summary>
        /// Separate lookup that fills _spatialInfoPlugin.ResultFoundAddresses for routing. It
        /// clears that list and starts locator and database lookups without awaiting them. It does
        /// not touch FindAddressResults, the counts or IsBusy.
        /// </summary>
        public void DoFindAddresses(string searchText)
        {
            if (_properties != null)
            {
                _spatialInfoPlugin.ResultFoundAddresses.Clear();
                DoFindAddressesLocator(searchText);
                DoFindAddressesDatabase(searchText);
            }
        }

        private void DoFindAddressesLocator(string searchText)
        {
            // Only enabled sources with a URL, a SelectedAddressField and a plain Locator are
            // geocoded. A Nisizs source that has only a NisIzsLocator adds nothing here.
            _properties.FindAddresses.Where(ex => ex.IsUse && !string.IsNullOrWhiteSpace(ex.Url)).ForEach(async e =>
            {
                if (e.SelectedAddressField != null)
                {
                    if (e.Locator != null)
                    {
                        if (SearchText != null)
                        {
                            var addressParams = new GeocodeParameters { OutputSpatialReference = SpatialReference.Create(5514) };

                            PreProcessLocatorProfile(e, addressParams);

                            //pridani vsech moznych navratu
                            e.CandidateFields.ForEach(s => addressParams.ResultAttributeNames.Add(s));

                            // Uses the same per-source token source as the panel search. A routing
                            // lookup therefore cancels a pending panel search from that source,
                            // and the reverse.
                            e.CancellationTokenSource?.Cancel();
                            e.CancellationTokenSource = new CancellationTokenSource();
                            try
                            {
                                var candidates = await e.Locator.GeocodeAsync(searchText, addressParams, e.CancellationTokenSource.Token);

                                // Candidates are added on the dispatcher, up to the same
                                // per-source limit.
                                candidates.ToCustom().Take(e.UserMaxCount ?? e.MaxCount).ForEach(candidate => { _dispatcher.BeginInvoke(() => { _spatialInfoPlugin.ResultFoundAddresses.Add(new AddressCandidate(candidate)); }); });

                                var logLoc = string.Join("; ", candidates.Select(candidate => candidate.Label).Take(e.UserMaxCount ?? e.MaxCount));
                                _operatorLogger.LogInformation($"Locator: {e.DisplayName} Vyhledávání trasy: '{searchText}' Výsledek: {logLoc}");
                            }
                            catch (TaskCanceledException)
                            {
                                _logger.LogDebug("locator canceled");
                                _operatorLogger.LogInformation("Dotaz zrušen");
                                e.CancellationTokenSource?.Cancel();
                                e.CancellationTokenSource = new CancellationTokenSource();
                            }
                            catch (Exception ex)
                            {
                                _logger.LogError("locator failed, error: {0}", ex);
                                _operatorLogger.LogInformation($"Locator: {e.DisplayName} Vyhledávání trasy: '{searchText}' Chyba: {ex?.Message ?? "Exception is null"}" );
                            }
                        }
                    }
                }
            });
        }

        private void DoFindAddressesDatabase(string searchText)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Any enabled source with a connection string is queried here, whatever its
                // profile.
                _properties.FindAddresses.Where(ex => ex.IsUse && !string.IsNullOrWhiteSpace(ex.ConnectionString)).ForEach(async e =>
                {
                    var result = await _findAddressLoader.GetDataAsync(e, searchText);
                    if (result != null)
                    {
                        _dispatcher.BeginInvoke(() => { result.ForEach(r => { _spatialInfoPlugin.ResultFoundAddresses.Add(r.AddressCandidate); }); });
                    }
                });
            }
        }

        /// <summary>
        /// Packs a candidate's location into key "point". It also packs a "localInfo" dictionary
        /// holding the string value of each listed code attribute that is present and non-null.
        /// Attributes {obecKod: 123, foo: 1} give localInfo {obecKod: "123"}. A null candidate
        /// gives an empty dictionary; null attributes give only "point".
        /// </summary>
        public Dictionary<string, object> GetLocationInfoDictionary(AddressCandidate? addressCandidate)
        {
            Dictionary<string, string> localInfo = new();
            List<string> attrList = new List<string>()
            {
                "obecKod",
                "cobceKod",
                "adresaKod",
                "uliceKod"
            };

            Dictionary<string, object> result = new Dictionary<string, object>();
            if (addressCandidate != null)
            {
                result.Add("point", addressCandidate.Location);

                if (addressCandidate.Attributes != null)
                {
                    addressCandidate.Attributes.Where(pair => attrList.Contains(pair.Key)).ForEach(pair =>
                    {
                        if (pair.Value != null)
                        {
                            localInfo.Add(pair.Key, pair.Value.ToString());
                        }
                    });

                    result.Add("localInfo", localInfo);
                }
            }

            return result;
        }

        /// <summary>
        /// Cancels every source's pending request and gives each a new token. Running searches end
        /// through their TaskCanceledException handlers, which still count down.
        /// </summary>
        public void CancelAddessTasks()
        {
            _properties.FindAddresses.ForEach(address =>
            {
                address.CancellationTokenSource?.Cancel();
                address.CancellationTokenSource = new CancellationTokenSource();
            });
        }

        /// <summary>
        /// Re-raises IsShowTable after the shared properties have been changed elsewhere.
        /// </summary>
        public void UpdateProperty()
        {
            PropertyChanged?.Raise(() => IsShowTable);
        }

        public async Task<Envelope> GetVillageExtentFromCodeAsync(int code)
        {
            var findAddress = _properties.FindAddresses.FirstOrDefault(g => g.LocatorProfile == LocatorProfile.Nisizs);

            if (findAddress != null)
            {
                try
                {
                    // Only the host and port survive, so any path in the configured URL is
                    // dropped.
                    string[] urlParts = Regex.Split(Regex.Replace(findAddress.Url, "http://", string.Empty), @"/",
                        RegexOptions.None);
                    string url = string.Empty;
                    if (urlParts.Length > 0)
                    {
                        url = $"http://{urlParts[0]}/nis-gis-mistopis/rest-services/RuianService/getExtentObec/{code}";
                    }

                    if (WebRequest.Create(url) is HttpWebRequest request)
                    {
                        request.Timeout = 2000;

                        using (WebResponse webResponse = await request.GetResponseAsync())
                        {
                            if (webResponse != null)
                            {
                                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                                {
                                    var jsonResult = sr.ReadToEnd();

                                    // The anonymous type tells the JSON deserializer which four
                                    // numeric fields to read.
                                    var anonType = new { xmin = (double)0, ymin = (double)0, xmax = (double)0, ymax = (double)0 };
                                    var values = JsonConvert.DeserializeAnonymousType(jsonResult, anonType);

                                    // The corners are passed maximum first, then minimum.
                                    var result = new Envelope(values.xmax, values.ymax, values.xmin,
                                        values.ymin);

                                    return result;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error get village extent");
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Same host derivation, timeout and null-on-failure rules as
        /// GetVillageExtentFromCodeAsync, but reads an x and y point for a street code.
        /// </summary>
        public async Task<MapPoint> GetStreetPointFromCodeAsync(int code)
        {
            var findAddress = _properties.FindAddresses.FirstOrDefault(g => g.LocatorProfile == LocatorProfile.Nisizs);

            if (findAddress != null)
            {
                try
                {
                    string[] urlParts = Regex.Split(Regex.Replace(findAddress.Url, "http://", string.Empty), @"/",
                        RegexOptions.None);
                    string url = string.Empty;
                    if (urlParts.Length > 0)
                    {
                        url = $"http://{urlParts[0]}/nis-gis-mistopis/rest-services/RuianService/getSouradniceUlice/{code}";
                    }

                    if (WebRequest.Create(url) is HttpWebRequest request)
                    {
                        request.Timeout = 2000;

                        using (WebResponse webResponse = await request.GetResponseAsync())
                        {
                            if (webResponse != null)
                            {
                                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                                {
                                    var jsonResult = sr.ReadToEnd();

                                    var anonType = new { x = (double)0, y = (double)0 };
                                    var values = JsonConvert.DeserializeAnonymousType(jsonResult, anonType);

                                    var result = new MapPoint(values.x,
                                        values.y);

                                    return result;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error get street point");
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Same host derivation, timeout and null-on-failure rules, reading an x and y point for an
        /// address code.
        /// </summary>
        public async Task<MapPoint> GetAddressPointFromCodeAsync(int code)
        {
            var findAddress = _properties.FindAddresses.FirstOrDefault(g => g.LocatorProfile == LocatorProfile.Nisizs);

            if (findAddress != null)
            {
                try
                {
                    string[] urlParts = Regex.Split(Regex.Replace(findAddress.Url, "http://", string.Empty), @"/",
                        RegexOptions.None);
                    string url = string.Empty;
                    if (urlParts.Length > 0)
                    {
                        url =
                            $"http://{urlParts[0]}/nis-gis-mistopis/rest-services/RuianService/getSouradniceAdresniMisto/{code}";
                    }

                    if (WebRequest.Create(url) is HttpWebRequest request)
                    {
                        request.Timeout = 2000;

                        using (WebResponse webResponse = await request.GetResponseAsync())
                        {
                            if (webResponse != null)
                            {
                                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                                {
                                    var jsonResult = sr.ReadToEnd();

                                    var anonType = new { x = (double)0, y = (double)0 };
                                    var values = JsonConvert.DeserializeAnonymousType(jsonResult, anonType);

                                    var result = new MapPoint(values.x,
                                        values.y);

                                    return result;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error get address point");
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Re-sorts the view, redraws all result points, numbers them 1, 2, 3 in sorted order and
        /// updates ResultsCount and both grids. It runs after every single addition, so n results
        /// cause n full redraws.
        /// </summary>
        public void RefreshResultView()
        {
            FindAddressResultsView.View.Refresh();

            // All points are removed and recreated, because the numbering of the remaining ones
            // changes with each sorted insert.
            _mapVisualizer.PointGraphicsLayer.Graphics.Clear();
            int i = 1;
            foreach (FindAddressResult findAddressResult in FindAddressResultsView.View.OfType<FindAddressResult>())
            {
                // Id follows the sorted position. Two sources at index 0 and 1 give the first
                // source's best match Id "1".
                findAddressResult.Id = (i++).ToString();
                _mapVisualizer.CreateAndAddPoint(findAddressResult);

            }

            PropertyChanged?.Raise(() => FindAddressResults);
            // Counts the list itself, which excludes candidates cut off by the limit or dropped by
            // the quoted-word filter.
            ResultsCount = FindAddressResults.Count;
            _spatialInfoPlugin.FindAddressTab.SimpleResultsGridView.Items.Refresh();
            _spatialInfoPlugin.FindAddressTab.TableResultsGridView.Items.Refresh();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Resets counts and text, clears results, shapes, points and info positions, and zooms to
        /// the full extent. It can run only while there are results.
        /// </summary>
        public ICommand ClearSearchCommand => _clearSearchCommand ??= new RelayCommand((param) =>
        {
            ResultsCount = 0;
            TotalCount = 0;
            // The empty text is copied into SearchText, but it is shorter than TextMinLength, so
            // no search starts.
            SearchTextAddress = string.Empty;
            // Clearing raises Reset, which notifies the plugin that all results are gone.
            FindAddressResults.Clear();

            MapVisualizer.ShapeGraphicsLayer.Graphics.Clear();
            MapVisualizer.PointGraphicsLayer.Graphics.Clear();
            MapVisualizer.ZoomToFullExtent();
            _infoLayers?.PositionObjects?.Clear();
        }, (param) => FindAddressResults.Count > 0);

        /// <summary>
        /// Only marks that a reload is wanted. DoFind clears the flag after its next full run.
        /// </summary>
        public ICommand ReloadQueryCommand => _reloadQueryCommand ??= new RelayCommand((param) => { IsMustReload = true; });

        /// <summary>
        /// Zooms to all result points and tells the plugin; it can run only while the list is not
        /// empty.
        /// </summary>
        public ICommand ZoomToSearchCommand => _zoomToSearchCommand ??= new RelayCommand((param) =>
        {
            MapVisualizer.ZoomToPointFeatures();
            _spatialInfoPlugin.ZoomToAllFindAddressResultInvoke();
        }, (param) => FindAddressResults.Any());


        public ICommand HyperlinkCmd
        {
            get
            {
                if (_hyperlinkCmd == null)
                {
                    // Runs RunHyperlink only for a non-null parameter.
                    _hyperlinkCmd = new RelayCommand(RunHyperlink, o => o != null);
                }

                return _hyperlinkCmd;
            }
        }

        /// <summary>
        /// Sends the selected result's location to routing. Parameter 0 sets the start and its
        /// text, 1 adds a midpoint through _routing, and 2 sets the end and its text.
        /// RouteViewModel.IsCanSearch is switched off while these are set and back on afterwards.
        /// </summary>
        public ICommand SetRouteCommand
        {
            get
            {
                // This local is captured by both lambdas when the command is first created.
                // Execute uses the number that the latest CanExecute parsed, not its own argument.
                int param = -1;
                // CanExecute is false for a parameter that is not a number, with no selection, or
                // without a routing service.
                return _setRouteCommand ??= new RelayCommand(async (p) =>
                {
                    if (_spatialInfoPlugin.RouteViewModel != null)
                    {
                        _spatialInfoPlugin.RouteViewModel.IsCanSearch = false;
                        switch (param)
                        {
                            case 0:
                                _spatialInfoPlugin.RouteViewModel.FromSearchText = SelectedFindAddressResult.AddressCandidate.Label;

                                await _spatialInfoPlugin.RouteViewModel.SetRoutingFromPoint(SelectedFindAddressResult.AddressCandidate.Location);
                                break;
                            case 1:
                                await _routing.SetRoutingMidPointAsync(SelectedFindAddressResult.AddressCandidate.Location);
                                break;
                            case 2:
                                _spatialInfoPlugin.RouteViewModel.ToSearchText = SelectedFindAddressResult.AddressCandidate.Label;

                                await _spatialInfoPlugin.RouteViewModel.SetRoutingToPoint(SelectedFindAddressResult.AddressCandidate.Location);
                                break;
                        }

                        _spatialInfoPlugin.RouteViewModel.IsCanSearch = true;
                    }
                }, o => int.TryParse(o?.ToString(), out param) && SelectedFindAddressResult != null && _routing != null);
            }
        }


        public ICommand OpenNisHelpPdfCmd
        {
            get
            {
                return _openNisHelpPdfCmd ??= new RelayCommand((o) =>
                {
                    // This command only opens the help file from the temp folder; it does not
                    // create it.
                    var targetPath = System.IO.Path.GetTempPath() + @"\welnevelNisHelp.pdf";

                    // A missing file raises a warning notification, or an error box when no
                    // notification manager is available.
                    if (File.Exists(targetPath))
                    {
                        new Process { StartInfo = { FileName = targetPath, UseShellExecute = true } }.Start();
                    }
                    else
                    {
                        if (_notificationManager != null)
                        {
                            _notificationManager.AddNotification("Napověda", "Nepodařilo se otevřít soubor s napovědou",
                                NotificationTypeEnum.Warning, NotificationTargetEnum.Log);
                        }
                        else
                        {
                            MessageBoxHelper.ShowErrorMB("Nepodařilo se otevřít soubor s napovědou", "Napověda");
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Marks the limits as user-edited, enlarges every source's limit, and reruns the search.
        /// DoFind then keeps the larger values instead of resetting them.
        /// </summary>
        public ICommand IncreaseMaxCountCmd => _increaseMaxCountCmd ??= new RelayCommand(o =>
        {
            _isEditedMaxCount = true;
            _properties.FindAddresses.ForEach(SetUserMaxCount);
            _doFindThrottleTimer.Invoke();
        });

        /// <summary>
        /// The first press doubles the configured limit and each later press adds it once more.
        /// With MaxCount 10 the limit goes 20, 30, 40.
        /// </summary>
        private void SetUserMaxCount(FindAddress address)
        {
            if (address.UserMaxCount != null)
            {
                address.UserMaxCount += address.MaxCount;
            }
            else
            {
                address.UserMaxCount = 2 * address.MaxCount;
            }
        }

        /// <summary>
        /// Opens the parameter through the shell. On failure it shows a warning notification, or an
        /// error box when no manager exists, and logs the exception.
        /// </summary>
        private void RunHyperlink(object o)
        {
            try
            {
                Process.Start(new ProcessStartInfo(o as string) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                if (_notificationManager == null)
                {
                    MessageBoxHelper.ShowErrorMB("Hyperlink", "Nepodařilo se otevřít hyperlink\n" + o);
                }
                else
                {
                    _notificationManager.AddNotification("Hyperlink", "Nepodařilo se otevřít hyperlink\n" + o,
                        NotificationTypeEnum.Warning);
                }

                _logger.LogError(ex, "Error open hyperlink");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must run before any search. It resolves the services, creates both throttle timers,
        /// creates the result collection and its sorted view, and subscribes to changes in the
        /// source list and the shared properties.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _properties = _serviceProvider.GetService<SpatialInfoPluginProperties>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _infoLayers = _serviceProvider.GetService<IInfoLayers>();
            _routing = _serviceProvider.GetService<IRouting>();
            _spatialInfoPlugin = _serviceProvider.GetService<SpatialInfoPlugin>();
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();

            // Intervals below 250 ms are raised to 250. A configured 100 gives 250 and a
            // configured 500 stays 500.
            _doFindThrottleTimer = new ThrottleTimer(Math.Max(_properties.FindAddressInterval, 250), DoFind);
            _findInfoThrottleTimer = new ThrottleTimer(Math.Max(_properties.FindInfoInterval, 250), LoadInfoResultAsync);

            FindAddressResults = new ObservableCollection<FindAddressResult>();
            // Only Reset events are acted on, which come from Clear.
            FindAddressResults.CollectionChanged += FindAddressResultsOnCollectionChanged;
            FindAddressResultsView = new CollectionViewSource() { Source = FindAddressResults };
            // Index first and Score second, so results group by source order and then rank within
            // each source.
            FindAddressResultsView.SortDescriptions.Add(new SortDescription("Index", ListSortDirection.Ascending));
            FindAddressResultsView.SortDescriptions.Add(new SortDescription("Score", ListSortDirection.Descending));
            _properties.FindAddresses.CollectionChanged += FindAddressesOnCollectionChanged;
            // When the shared properties change, the timers are rebuilt with the new intervals.
            _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
        }

        /// <summary>
        /// Rebuilds both timers from the current intervals, re-raises the three computed
        /// availability flags, and subscribes to every source's property changes. This handler runs
        /// on each update of the shared properties.
        /// </summary>
        private void PropertiesOnCommonPropertiesUpdated()
        {
            _doFindThrottleTimer = new ThrottleTimer(Math.Max(_properties.FindAddressInterval, 250), DoFind);
            _findInfoThrottleTimer = new ThrottleTimer(Math.Max(_properties.FindInfoInterval, 250), LoadInfoResultAsync);
            PropertyChanged.Raise(() => IsUseNis);
            PropertyChanged.Raise(() => IsUseAllRegion);
            PropertyChanged.Raise(() => CanUseWorld);
            _properties.FindAddresses.ForEach(address => { address.PropertyChanged += AddressOnPropertyChanged; });
        }

        /// <summary>
        /// Re-raises the availability flags and subscribes to sources added to the list, so their
        /// later edits also refresh those flags.
        /// </summary>
        private void FindAddressesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropertyChanged.Raise(() => IsUseNis);
            PropertyChanged.Raise(() => IsUseAllRegion);
            PropertyChanged.Raise(() => CanUseWorld);
            if (e != null && e.NewItems != null)
            {
                foreach (FindAddress address in e.NewItems.OfType<FindAddress>())
                {
                    address.PropertyChanged += AddressOnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Only changes to LocatorProfile, IsUse or RegionId can alter IsUseNis, IsUseAllRegion or
        /// CanUseWorld, so only those re-raise them.
        /// </summary>
        private void AddressOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(FindAddress.LocatorProfile) || propertyChangedEventArgs.PropertyName == nameof(FindAddress.IsUse) || propertyChangedEventArgs.PropertyName == nameof(FindAddress.RegionId))
            {
                PropertyChanged.Raise(() => IsUseNis);
                PropertyChanged.Raise(() => IsUseAllRegion);
                PropertyChanged.Raise(() => CanUseWorld);
            }
        }


        /// <summary>
        /// Clear raises Reset, so the plugin is told when DoFind, DoFindCoords or the clear command
        /// empty the list.
        /// </summary>
        private void FindAddressResultsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                _spatialInfoPlugin.ClearAllFindAddressResultInvoke();
            }
        }

        #endregion

        #region Interface Implementations INotifyPropertyChanged

        /// <summary>
        /// The constructor subscribes this view model's own handler, so the event always has at
        /// least one listener.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}

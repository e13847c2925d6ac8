/*
 * Holds filter settings and data for a map plugin, and moves data from a web service client to the
 * map visualizer. OnImportsSatisfied must run first: it resolves the map plugin, visualizer,
 * notification manager and settings, and creates the timer that GetToken arms. CreateClient trades
 * basic credentials for a bearer token and builds the service client, and the timer rebuilds it
 * when the token expires. LoadKartogram fetches area aggregates, which the Set methods push to the
 * renderer one level at a time. UpdateMistoByExtent fetches individual point records for the
 * detail view.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.Terinos.ENOutages;
using Client = WELNEVEL.Terinos.ENOutages.Client;

namespace WELNEVEL.ENOutagesPlugin;

public class Model : IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Date argument passed to every kartogram, data freshness and extent call.
    /// </summary>
    private static DateTime? _stressTime;

    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<Model> _logger;
    private IMapPlugin _mapPlugin;
    private MapVisualizer _mapVisualizer;
    private INotificationManager _notificationManager;
    private ENOutagesPluginProperties _properties;
    /// <summary>
    /// Timer armed by GetToken to fire when the token expires; its handler rebuilds the client.
    /// </summary>
    private System.Timers.Timer _tokenWatcher;
    /// <summary>
    /// Layer id last sent to SetRenderer: 0 to 4 for the aggregate levels and -1 for the detail
    /// view. The Set methods skip work when asked for the level already shown.
    /// </summary>
    private int _lastLayerId = -1;
    private bool _isBusy;
    private IClient _client;
    /// <summary>
    /// Minimum thresholds compared with each record's DObn and DVyp divided by 60, in both
    /// FilterMisto and UpdateMistoByExtent.
    /// </summary>
    private int _dObnValue;
    private int _dVypValue;
    private bool _isEnabled;
    private bool _showDetail;
    private bool _showDObn;
    private bool _showDistributors;
    private bool _showDVyp = true;
    private int _trendVypValue = 4;

    /// <summary>
    /// Source list that FilterMisto reduces to map points in MistoAllMapPoints.
    /// </summary>
    public List<MistoLiteDTO> MistoAll { get; set; } = [];
    public PointCollection MistoAllMapPoints { get; set; } = [];
    public ObservableCollection<MistoDetailDTO> MistoInExtent { get; set; } = [];

    /// <summary>
    /// Number of detail records per coordinate pair, built by UpdateMistoByExtent alongside
    /// MistoInExtent.
    /// </summary>
    public Dictionary<Tuple<double, double>, int> OdberCount { get; set; } = [];
    public ObservableCollection<UzemniAgregace> UzemniAgregace { get; set; } = [];

    public Model(IServiceProvider serviceProvider, ILogger<Model> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    public bool IsBusy
    {
        get => _isBusy;
        // Like every property setter here, this raises PropertyChanged on each set, even when the
        // value is unchanged.
        set
        {
            _isBusy = value;
            PropertyChanged.Raise(() => IsBusy);
        }
    }

    public int DObnValue
    {
        get => _dObnValue;
        set
        {
            _dObnValue = value;
            PropertyChanged.Raise(() => DObnValue);
        }
    }

    public int DVypValue
    {
        get => _dVypValue;
        set
        {
            _dVypValue = value;
            PropertyChanged.Raise(() => DVypValue);
        }
    }

    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            PropertyChanged.Raise(() => IsEnabled);
        }
    }

    /// <summary>
    /// True only when the client is a Client with a non-blank base URL, so it stays false until
    /// CreateClient has succeeded.
    /// </summary>
    public bool IsInitializedClient => !string.IsNullOrWhiteSpace((_client as Client)?.BaseUrl);

    public Kartogram Kartogram { get; set; }

    public bool ShowDetail
    {
        get => _showDetail;
        set
        {
            _showDetail = value;
            PropertyChanged.Raise(() => ShowDetail);
        }
    }

    public bool ShowDObn
    {
        get => _showDObn;
        set
        {
            _showDObn = value;
            PropertyChanged.Raise(() => ShowDObn);
        }
    }

    public bool ShowDVyp
    {
        get => _showDVyp;
        set
        {
            _showDVyp = value;
            PropertyChanged.Raise(() => ShowDVyp);
        }
    }

    public int TrendVypValue
    {
        get => _trendVypValue;
        set
        {
            _trendVypValue = value;
            PropertyChanged.Raise(() => TrendVypValue);
        }
    }

    public bool ShowDistributors
    {
        get => _showDistributors;
        set
        {
            _showDistributors = value;
            PropertyChanged.Raise(() => ShowDistributors);
        }
    }

    /// <summary>
    /// Must run before CreateClient: until then _properties is null and CreateClient returns at
    /// once. GetToken also needs the timer created here. A service that is not registered leaves
    /// its field null, which the null-conditional calls elsewhere tolerate.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
        _notificationManager = _serviceProvider.GetService<INotificationManager>();
        _properties = _serviceProvider.GetService<ENOutagesPluginProperties>();

        _tokenWatcher = new System.Timers.Timer();
        _tokenWatcher.Elapsed += TokenWatcherOnElapsed;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Forgets the shown layer, so the next aggregate Set call re-renders even for the same level.
    /// </summary>
    public void ClearLast() =>
        _lastLayerId = -1;

    /// <summary>
    /// Checks the settings, gets a token, then replaces _client with one that sends the token as a
    /// bearer header. On any failure the previous _client is kept.
    /// </summary>
    public async Task CreateClient()
    {
        if (_properties is null)
        {
            return;
        }

        if (!_properties.EnabledPlugin ||
            string.IsNullOrWhiteSpace(_properties.BaseUrl) ||
            !Uri.TryCreate(_properties.BaseUrl, UriKind.Absolute, out var baseUri) ||
            string.IsNullOrWhiteSpace(_properties.UserName) ||
            string.IsNullOrWhiteSpace(_properties.Password))
        {
            _logger?.LogError("ENOutagesPlugin: Chybí povinné vlastnosti nebo neplatná BaseUrl.");
            return;
        }

        // A successful GetToken also arms the expiry timer, so each successful call schedules the
        // next rebuild.
        var tokenDto = await GetToken();
        if (tokenDto is null)
        {
            _notificationManager?.AddNotification(
                "Chyba",
                "Nepodařilo se získat token pro poruchy distribuční sítí.",
                NotificationTypeEnum.Error,
                NotificationTargetEnum.Both);
            return;
        }

        var httpClient = new HttpClient
        {
            BaseAddress = baseUri
        };
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenDto.Token);
        _client = new Client(_properties.BaseUrl, httpClient);
    }

    /// <summary>
    /// Empties all collections and resets the layer id; the client and the timer are left as they
    /// are.
    /// </summary>
    public void Dispose()
    {
        MistoAll.Clear();
        MistoAllMapPoints.Clear();
        MistoInExtent.Clear();
        OdberCount.Clear();
        UzemniAgregace.Clear();

        ClearLast();
    }

    /// <summary>
    /// Rebuilds MistoAllMapPoints from MistoAll, then refreshes the detail records for the current
    /// extent, with IsBusy true throughout.
    /// </summary>
    public async Task FilterMisto()
    {
        Busy();

        MistoAllMapPoints.Clear();

        // A record passes when both values divided by 60 reach their thresholds. For example, with
        // DVypValue 2 a DVyp of 150 passes and a DVyp of 90 fails.
        var matchingPoints = MistoAll.Where(x =>
            DVypValue <= x.DVyp / 60 && DObnValue <= x.DObn / 60);

        foreach (var point in matchingPoints)
        {
            MistoAllMapPoints.Add(new MapPoint(point.X, point.Y));
        }

        await UpdateMistoByExtent();

        Ready();
    }

    /// <summary>
    /// When disabled, the previous Kartogram is kept. Otherwise a missing client or a failed call
    /// sets it to null.
    /// </summary>
    public async Task LoadKartogram()
    {
        if (!IsEnabled)
        {
            return;
        }

        Kartogram kartogram = null;

        try
        {
            if (_client is not null)
            {
                kartogram = await _client.Karto_GetKartogramByDateAsync(_stressTime);
            }
        }
        catch (Exception e)
        {
            Logger.Error(e);
        }

        Kartogram = kartogram;
    }

    /// <summary>
    /// Every aggregate Set method follows this pattern: skip if the level is already shown, leave
    /// detail mode, copy that level's areas into UzemniAgregace and pass a list copy to SetRenderer
    /// keyed on ruian_id. With no Kartogram, the renderer gets an empty list.
    /// </summary>
    public void SetCastObce()
    {
        if (_lastLayerId == 4)
        {
            return;
        }

        ShowDetail = false;

        UzemniAgregace.Clear();
        Kartogram?.CastObce.ForEach(x => UzemniAgregace.Add(x));

        _mapVisualizer?.SetRenderer(4, "ruian_id", UzemniAgregace.ToList());
        _lastLayerId = 4;
    }

    public void SetDetail()
    {
        // Skips only when the detail view is already active. After ClearLast with ShowDetail
        // false, it still runs and switches to detail.
        if (_lastLayerId == -1 && ShowDetail)
        {
            return;
        }

        ShowDetail = true;

        UzemniAgregace.Clear();

        _mapVisualizer?.SetRenderer(-1, null, UzemniAgregace.ToList());

        _lastLayerId = -1;
    }

    public void SetKraj()
    {
        if (_lastLayerId == 0)
        {
            return;
        }

        ShowDetail = false;

        UzemniAgregace.Clear();
        Kartogram?.Kraj.ForEach(x => UzemniAgregace.Add(x));

        _mapVisualizer?.SetRenderer(0, "ruian_id", UzemniAgregace.ToList());

        _lastLayerId = 0;
    }

    public void SetObec()
    {
        if (_lastLayerId == 3)
        {
            return;
        }

        ShowDetail = false;

        UzemniAgregace.Clear();
        Kartogram?.Obec.ForEach(x => UzemniAgregace.Add(x));

        _mapVisualizer?.SetRenderer(3, "ruian_id", UzemniAgregace.ToList());

        _lastLayerId = 3;
    }

    public void SetOkres()
    {
        if (_lastLayerId == 1)
        {
            return;
        }

        ShowDetail = false;

        UzemniAgregace.Clear();
        Kartogram?.Okres
            .ForEach(x => UzemniAgregace.Add(x));

        _mapVisualizer?.SetRenderer(1, "ruian_id", UzemniAgregace.ToList());

        _lastLayerId = 1;
    }

    public void SetOrp()
    {
        if (_lastLayerId == 2)
        {
            return;
        }

        ShowDetail = false;

        UzemniAgregace.Clear();
        Kartogram?.Orp.ForEach(x => UzemniAgregace.Add(x));

        _mapVisualizer?.SetRenderer(2, "ruian_id", UzemniAgregace.ToList());

        _lastLayerId = 2;
    }

    /// <summary>
    /// Reloads the kartogram only when the freshness check reports stale data or fails, then
    /// refreshes three visualizer layers in every case.
    /// </summary>
    public async Task UpdateAllData()
    {
        if (!await IsActualData())
        {
            await LoadKartogram();
        }

        _mapVisualizer?.RefreshExtent();
        _mapVisualizer?.RefreshDistributorsLayer();
        _mapVisualizer?.RefreshServiceLayer();
    }

    /// <summary>
    /// The collections are cleared first, so every early return leaves them empty. The extent
    /// defaults to the map's current one and is sent with the S-JTSK EPSG code.
    /// </summary>
    public async Task UpdateMistoByExtent(Envelope extent = null)
    {
        MistoInExtent.Clear();
        OdberCount.Clear();

        extent ??= _mapPlugin?.GetExtent();

        if (extent is null)
        {
            return;
        }

        if (!IsEnabled)
        {
            return;
        }

        if (!ShowDetail)
        {
            return;
        }

        if (!IsInitializedClient)
        {
            return;
        }

        IEnumerable<MistoDetailDTO> data = null;

        try
        {
            data = await _client.Misto_GetMistoDetailByExtentAsync(
                extent.XMin, 
                extent.YMin,
                extent.XMax, 
                extent.YMax, 
                _stressTime, 
                EpsgCodes.Sjtsk);
        }
        catch (Exception e)
        {
            Logger.Error(e);
        }

        // ShowDetail is checked again because it can change during the await; the filter used here
        // is the same one FilterMisto applies.
        if (ShowDetail)
        {
            data = data?
                .Where(x =>
                    DVypValue <= x.DVyp / 60 && DObnValue <= x.DObn / 60)
                .ToList();
        }

        // Records are deduplicated by coordinates: only the first record at a point enters
        // MistoInExtent, and later ones just raise its count. For example, three records at (10,
        // 20) give one item with a count of 3.
        foreach (var item in data ?? [])
        {
            var key = new Tuple<double, double>(item.X, item.Y);

            if (OdberCount.TryGetValue(key, out var value))
            {
                OdberCount[key] = ++value;
            }
            else
            {
                OdberCount.Add(key, 1);
                MistoInExtent.Add(item);
            }
        }
    }

    /// <summary>
    /// Returns null when a setting is blank or the request fails.
    /// </summary>
    private async Task<TokenDTO> GetToken()
    {
        if (!string.IsNullOrWhiteSpace(_properties?.BaseUrl) && !string.IsNullOrWhiteSpace(_properties?.UserName) && !string.IsNullOrWhiteSpace(_properties?.Password))
        {
            var httpClient = new HttpClient
            {
                BaseAddress = new Uri(_properties.BaseUrl)
            };
            // The Basic header value is the Base64 of the UTF-8 bytes of user name, colon and
            // password.
            var bytes = Encoding.UTF8.GetBytes($"{_properties.UserName}:{_properties.Password}");
            var value = Convert.ToBase64String(bytes);

            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", value);
            var client = new Client(_properties.BaseUrl, httpClient);

            try
            {
                var tokenDto = await client.Token_GetTokenAsync();

                // The interval is the number of milliseconds until Expires. An already expired
                // token gives a non-positive interval, which Timer rejects with an exception; the
                // catch below handles it, so null is returned.
                _tokenWatcher.Interval = ((DateTimeOffset)tokenDto.Expires - DateTimeOffset.Now).TotalMilliseconds;
                _tokenWatcher.Start();

                return tokenDto;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        return null;
    }

    /// <summary>
    /// Returns false when there is no client or the call throws, which makes UpdateAllData reload
    /// the kartogram.
    /// </summary>
    private async Task<bool> IsActualData()
    {
        try
        {
            if (_client is not null)
            {
                var data = await _client.Data_IsActualDataAsync(_stressTime);
                return data.IsActual;
            }
        }
        catch (Exception e)
        {
            Logger.Error(e, e.Message);
        }

        return false;
    }

    /// <summary>
    /// Runs on a thread-pool thread when the token expires. Stopping first keeps the timer from
    /// firing again while CreateClient fetches a new token.
    /// </summary>
    private async void TokenWatcherOnElapsed(object sender, ElapsedEventArgs e)
    {
        _tokenWatcher.Stop();
        await CreateClient(); 
    }

    /// <summary>
    /// Busy and Ready bracket long operations by toggling IsBusy.
    /// </summary>
    public void Busy() =>
        IsBusy = true;

    public void Ready() =>
        IsBusy = false;
}

/*
 * Holds the settings and runtime state of one search source and builds the ArcGIS Runtime objects
 * that query it. The constructor stores the service URL, token endpoint and credential. Setting
 * LocatorProfile rebuilds the locator, and the Create* methods build a locator, fulltext query
 * task, find task, feature layer or service feature table from Url; when Url is blank, most return
 * false and the last returns without building anything. StartTokenReload keeps Token refreshed on
 * a dispatcher timer, and CreateServiceFeatureTable puts whatever Token holds at that moment into
 * the layer URL. The template properties turn "{name}" placeholders into attribute lists, and
 * SetMapTipText fills them in.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;
using WELNEVEL.SpatialInfoPlugin.FulltextLayer;
using WELNEVEL.SpatialInfoPlugin.MapServer;
#endregion

namespace WELNEVEL.SpatialInfoPlugin.Models;

public class FindAddress : INotifyPropertyChanged
{
    /// <summary>
    /// Starts as null; the constructor does not create this list, so CreateLocator checks it for
    /// null before changing it.
    /// </summary>
    private List<string> _addressFields;
    
    private string _description;

    private string _displayName;
    private string _url;
    
    
    /// <summary>
    /// Passes nulls for the URL, token URL and credential, so the constructor still creates every
    /// list and the cancellation source. Only Url, GetTokenUrl and NetworkCredential stay null.
    /// </summary>
    public FindAddress() : this(null, null, null) { }

    public FindAddress(string url, string getTokenUrl, NetworkCredential networkCredential)
    {
        Url = url;
        GetTokenUrl = getTokenUrl;
        // These collections are created up front so callers can add to them without null checks.
        // AddressFields and Columns are not created here.
        CancellationTokenSource = new CancellationTokenSource();
        InfoLayersIDs = new List<string>();
        RowDetailInfoLayerIds = new List<string>();
        NetworkCredential = networkCredential;
        SubLayers = new List<MapServiceSubLayer>();
    }

    /// <summary>
    /// Not serialized; it is filled at run time by GetToken and read by CreateServiceFeatureTable.
    /// </summary>
    [Browsable(false)]
    [JsonIgnore]
    public string Token { get; set; }

    [Browsable(false)]
    public string GetTokenUrl { get; set; }

    [Browsable(false)]
    public string DisplayName
    {
        get => _displayName;
        set
        {
            _displayName = value;
            PropertyChanged.Raise(() => DisplayName);
        }
    }

    [Browsable(false)]
    public string Url
    {
        get => _url;
        set
        {
            _url = value;
            PropertyChanged.Raise(() => Url);
        }
    }
    
    Color _color = Colors.Salmon;

    [DisplayName("Barva pinu")]
    [Description("Barva pinu označujícího nalezené prvky")]
    [Category("Obecné")]
    public Color Color
    {
        get => _color;
        set
        {
            _color = value;
            PropertyChanged.Raise(() => Color);
        }
    }

    /// <summary>
    /// Alpha 140 of 255 makes the default red about 55 percent opaque, so map content stays visible
    /// under the graphics.
    /// </summary>
    private Color _graphicsColor = Color.FromArgb(140, 255, 0, 0);

    [DisplayName("Barva grafiky")]
    [Description("Barva grafiky")]
    [Category("Obecné")]
    public Color GraphicsColor
    {
        get => _graphicsColor;
        set
        {
            _graphicsColor = value;
            PropertyChanged.Raise(() => GraphicsColor);
        }
    }

    [DisplayName("Popis")]
    [Description("Uvedený popis se uživateli zobrazuje v nápovědě")]
    [Category("Obecné")]
    public string Description
    {
        get => _description;
        set
        {
            _description = value;
            PropertyChanged.Raise(() => Description);
        }
    }

    private bool _isUse = true;

    [DisplayName("Použít")]
    [Description("Určuje zda se lokátor ve výchozím stavu používá, tzn. zda je vyhledávání zapnuto")]
    [Category("Obecné")]
    public bool IsUse
    {
        get => _isUse;
        set
        {
            _isUse = value;
            PropertyChanged.Raise(() => IsUse);
        }
    }

    private int _maxCount = 3;

    [DisplayName("Maximální počet")]
    [Description("Maximální počet zobrazených výsledků")]
    [Category("Obecné")]
    public int MaxCount
    {
        get => _maxCount;

        set => _maxCount = value;
    }

    [Browsable(false)]
    public int? UserMaxCount { get; set; }

    [Browsable(false)]
    public List<string> AddressFields
    {
        get => _addressFields;
        set
        {
            _addressFields = value;
            PropertyChanged.Raise(() => AddressFields);
        }
    }

    [Browsable(false)]
    public List<string> CandidateFields { get; set; } = new();

    private string _selectedAddressField;

    [Browsable(false)]
    public string SelectedAddressField
    {
        get => _selectedAddressField;
        set
        {
            _selectedAddressField = value;
            PropertyChanged.Raise(() => SelectedAddressField);
        }
    }

    private LocatorTask _locator;

    [Browsable(false)]
    [JsonIgnore]
    public LocatorTask Locator
    {
        get => _locator;
        set
        {
            _locator = value;
            PropertyChanged.Raise(() => Locator);
        }
    }

    private NisIzsLocatorTask _nisIzsLocator;

    [Browsable(false)]
    [JsonIgnore]
    public NisIzsLocatorTask NisIzsLocator
    {
        // Created from the current Url on first read. A later Url change does not replace an
        // instance that already exists; CreateLocator does that.
        get => _nisIzsLocator ??= new NisIzsLocatorTask(Url);
        set
        {
            _nisIzsLocator = value;
            PropertyChanged.Raise(() => Locator);
        }
    }


    [Browsable(false)] public bool IsCoords { get; set; }

    [Browsable(false)]
    [JsonIgnore]
    public CancellationTokenSource CancellationTokenSource { get; set; }

    [Browsable(false)] public string SingleLineAddressField { get; set; }

    [Browsable(false)] public bool IsSearchWithoutDiacritics { get; set; } = true;

    private string _selectedCandidateField;

    [Browsable(false)]
    public string SelectedCandidateField
    {
        get => _selectedCandidateField;
        set
        {
            _selectedCandidateField = value;
            PropertyChanged.Raise(() => SelectedCandidateField);
        }
    }

    private LocatorProfile _locatorProfile;

    [Browsable(false)]
    public LocatorProfile LocatorProfile
    {
        get => _locatorProfile;
        set
        {
            _locatorProfile = value;
            // The locator is rebuilt from the current Url and AddressFields as soon as the profile
            // is set, so Url should be set first. CreateLocator contains no await, so it runs to
            // completion here even though its task is not awaited.
            CreateLocator();
            PropertyChanged.Raise(() => LocatorProfile);
        }
    }

    private int _scale = 2000;

    [DisplayName("Měřítko")]
    [Description("Měřítko pro příblížení bodového výsledku")]
    [Category("Obecné")]
    public int Scale
    {
        get => _scale;
        set
        {
            _scale = value;
            PropertyChanged.Raise(() => Scale);
        }
    }

    private int? _regionId;

    [Browsable(false)]
    public int? RegionId
    {
        get => _regionId;
        set
        {
            _regionId = value;
            PropertyChanged.Raise(() => RegionId);
        }
    }

    private DispatcherTimer _tokenReloadTimer;

    [Browsable(false)]
    public List<string> InfoLayersIDs { get; set; }

    [Browsable(false)]
    public List<string> RowDetailInfoLayerIds { get; set; }

    [Browsable(false)] public string ConnectionString { get; set; }
    [Browsable(false)] public string TableName { get; set; }

    private List<string> _attributesList;

    private ICommand _showColumnsWindowCmd;

    private string _searchAttribute;

    [Browsable(false)]
    public string SearchAttribute
    {
        get => _searchAttribute;
        set
        {
            _searchAttribute = value;
            PropertyChanged.Raise(() => SearchAttribute);
        }
    }

    [Browsable(false)] public SQLDBType SqlDbType { get; set; }

    [DisplayName("Souřadnicový systém")]
    [Description("Souřadnicový systém pro databázi a map server.")]
    [Category("Obecné")]
    public EPSGCodes EpsgCodes { get; set; }

    [Browsable(false)] public string XAttribute { get; set; }

    [Browsable(false)] public string YAttribute { get; set; }


    private string _addressAttribute;

    [Browsable(false)]
    public string AddressAttribute
    {
        get => _addressAttribute;
        set
        {
            _addressAttribute = value;
            PropertyChanged.Raise(() => AddressAttribute);
        }
    }

    private string _addressAttributeResult;

    [Browsable(false)]
    public string AddressAttributeResult
    {
        get => _addressAttributeResult;
        set
        {
            _addressAttributeResult = value;
            PropertyChanged.Raise(() => AddressAttributeResult);
        }
    }

    [Browsable(false)] public string Condition { get; set; }

    [Browsable(false)]
    [JsonIgnore]
    public Stopwatch Stopwatch { get; set; }

    private string _villageAttribute;
    private string _partVillageAttribute;
    private string _districtAttribute;
    private string _noteAttributeTemplate;

    [Browsable(false)] public NetworkCredential NetworkCredential { get; set; }

    [Browsable(false)]
    [JsonIgnore]
    public List<string> MustContanins { get; set; }

    [Browsable(false)]
    public string VillageAttribute
    {
        get => _villageAttribute;
        set
        {
            _villageAttribute = value;
            PropertyChanged.Raise(() => VillageAttribute);
        }
    }

    [Browsable(false)]
    public string PartVillageAttribute
    {
        get => _partVillageAttribute;
        set
        {
            _partVillageAttribute = value;
            PropertyChanged.Raise(() => PartVillageAttribute);
        }
    }

    [Browsable(false)]
    public string DistrictAttribute
    {
        get => _districtAttribute;
        set
        {
            _districtAttribute = value;
            PropertyChanged.Raise(() => DistrictAttribute);
        }
    }

    [Browsable(false)]
    public string NoteAttributeTemplate
    {
        get => _noteAttributeTemplate;
        set
        {
            _noteAttributeTemplate = value;
            PropertyChanged.Raise(() => NoteAttributeTemplate);
        }
    }

    [Browsable(false)] public string NoteAttributeResult { get; set; }
    private string _uniqueKeyAttribute;
    private string _countyCodeAttribute;

    [Browsable(false)]
    [JsonIgnore]
    public List<string> NoteAttributesList
    {
        // Each read parses the template again and may rewrite NoteAttributeTemplate, which raises
        // its change notification.
        get
        {
            var result = new List<string>();
            if (string.IsNullOrWhiteSpace(NoteAttributeTemplate))
            {
                return result;
            }

            var s = NoteAttributeTemplate.Trim().Split(' ');
            // A single bare word is treated as one placeholder. For example "Obec" becomes
            // "{Obec}" and yields ["Obec"]. Several bare words such as "A B" have no braces, so
            // they yield an empty list.
            if (s.Length == 1 && !s[0].Contains('{'))
            {
                NoteAttributeTemplate = "{" + s[0] + "}";
            }

            // Splitting on '{' leaves each placeholder name in front of a '}'. For example "{Obec}
            // {#NL} {Cast}" gives "", "Obec} ", "#NL} ", "Cast}", which becomes Obec, #NL, Cast.
            // Text after a '}' is ignored.
            NoteAttributeTemplate
                .Split('{')
                .ForEach(p =>
                {
                    if (p.Contains('}'))
                    {
                        result.Add(p.Substring(0, p.IndexOf('}')));
                    }
                });
            // Drops the newline marker in any letter case, because it is not an attribute. The
            // example above ends as ["Obec", "Cast"].
            return result.Where(p => !p.ToUpper().Equals("#NL")).ToList();
        }
    }

    [Browsable(false)]
    public string UniqueKeyAttribute
    {
        get => _uniqueKeyAttribute;
        set
        {
            _uniqueKeyAttribute = value;
            PropertyChanged.Raise(() => UniqueKeyAttribute);
        }
    }

    [Browsable(false)]
    [JsonIgnore]
    public List<string> AddressAttributesList
    {
        // Parses AddressAttribute by the same rules as NoteAttributesList, including rewriting a
        // single bare word to "{word}" on read.
        get
        {
            var result = new List<string>();
            if (string.IsNullOrWhiteSpace(AddressAttribute))
            {
                return result;
            }

            var s = AddressAttribute.Trim().Split(' ');
            if (s.Length == 1 && !s[0].Contains('{'))
            {
                AddressAttribute = "{" + s[0] + "}";
            }

            AddressAttribute
                .Split('{')
                .ForEach(p =>
                {
                    if (p.Contains('}'))
                    {
                        result.Add(p.Substring(0, p.IndexOf('}')));
                    }
                });
            return result.Where(p => !p.ToUpper().Equals("#NL")).ToList();
        }
    }

    [Browsable(false)] public List<string> Columns { get; set; }

    [Browsable(false)] public string SelectedAttribute { get; set; }

    [Browsable(false)] public string ItemsAttribute { get; set; }

    [Browsable(false)] public string PositionAttribute { get; set; }


    [Browsable(false)]
    public string CountyCodeAttribute
    {
        get => _countyCodeAttribute;
        set
        {
            _countyCodeAttribute = value;
            PropertyChanged.Raise(() => CountyCodeAttribute);
        }
    }

    private string _fieldX;

    [Browsable(false)]
    public string FieldX
    {
        get => _fieldX;
        set
        {
            _fieldX = value;
            PropertyChanged.Raise(() => FieldX);
        }
    }

    private string _fieldY;

    [Browsable(false)]
    public string FieldY
    {
        get => _fieldY;
        set
        {
            _fieldY = value;
            PropertyChanged.Raise(() => FieldY);
        }
    }

    private string _searchFields;

    [Browsable(false)]
    public string SearchFields
    {
        get => _searchFields;
        set
        {
            _searchFields = value;
            PropertyChanged.Raise(() => SearchFields);
        }
    }

    private string _layerIds;

    [Browsable(false)]
    public string LayerIds
    {
        get => _layerIds;
        set
        {
            _layerIds = value;
            PropertyChanged.Raise(() => LayerIds);
        }
    }

    private bool _contains = true;

    [Browsable(false)]
    public bool Contains
    {
        get => _contains;
        set
        {
            _contains = value;
            PropertyChanged.Raise(() => Contains);
        }
    }

    [Browsable(false)] public List<string> AllLayerIds { get; set; }

    [Browsable(false)]
    [JsonIgnore]
    public FeatureLayer FeatureLayer { get; set; }

    [Browsable(false)]
    [JsonIgnore]
    public SystemDataCollection SystemDataCollection { get; set; }

    [Browsable(false)] public int SystemDataId { get; set; }

    private bool _fulltextLayer;

    [Browsable(false)]
    public bool FulltextLayer
    {
        get => _fulltextLayer;
        set
        {
            _fulltextLayer = value;
            PropertyChanged.Raise(() => FulltextLayer);
        }
    }

    [Browsable(false)]
    [JsonIgnore]
    public DateTime JsonValidDateTime { get; set; }

    [Browsable(false)]
    [JsonIgnore]
    public JObject JsonObject { get; set; }

    [Browsable(false)] public double JsonValidTime { get; set; }

    [Browsable(false)]
    [JsonIgnore]
    public int ErrorCount { get; set; }

    [Browsable(false)]
    [JsonIgnore]
    public ServiceFeatureTable ServiceFeatureTable { get; set; }


    private async Task GetToken(string getTokenUrl)
    {
        this.Token = await ArcGisServerTokenManager.GetArcgisServerTokenAsync(getTokenUrl);
    }

    /// <summary>
    /// Fetches the token now and renews it every TokenExpirationTime seconds; a source without
    /// GetTokenUrl needs none.
    /// </summary>
    public void StartTokenReload()
    {
        // Stops any previous timer so repeated calls do not leave several timers renewing at once.
        _tokenReloadTimer?.Stop();
        // Returning after the stop means that clearing GetTokenUrl and calling again ends renewal.
        if (string.IsNullOrWhiteSpace(GetTokenUrl)) return;
        // The first fetch starts without being awaited, so Token may still hold its old value, or
        // null, when this method returns.
        GetToken(GetTokenUrl);
        // DispatcherTimer ticks on the dispatcher thread, so the Tick handler runs GetToken there.
        _tokenReloadTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(SpatialInfoPlugin.TokenExpirationTime) };
        _tokenReloadTimer.Tick += async (sender, args) => await GetToken(GetTokenUrl);
        _tokenReloadTimer.Start();
    }


    /// <summary>
    /// Vytvoří loaktor pro tuto adresu
    /// </summary>
    public async Task<bool> CreateLocator()
    {
        // The NIS IZS branch builds only NisIzsLocator, leaves Locator and the address fields
        // untouched, and reaches the final return false. A true result therefore means only that
        // an ArcGIS LocatorTask was built.
        if (this.LocatorProfile == LocatorProfile.Nisizs && !string.IsNullOrWhiteSpace(Url))
        {
            NisIzsLocator = new NisIzsLocatorTask(Url);
        }
        else if (!string.IsNullOrWhiteSpace(Url))
        {
            Locator = new LocatorTask(new Uri(Url));
            // For example, AddressFields ["Street"], SingleLineAddressField "SingleLine" and an
            // empty selection give a selection of "Street" and fields ["Street", "SingleLine",
            // "text"].
            if ((AddressFields != null) && (string.IsNullOrEmpty(SelectedAddressField)))
                SelectedAddressField = AddressFields.FirstOrDefault();
            // The list is changed in place, so no AddressFields change notification is raised for
            // these additions.
            if ((AddressFields != null) && (!string.IsNullOrEmpty(SingleLineAddressField)) &&
                (!AddressFields.Contains(SingleLineAddressField)))
                AddressFields.Add(SingleLineAddressField);
            // Appends the "text" field only if it is not already present, so repeated calls add no
            // duplicates.
            if ((AddressFields != null) && (AddressFields.FirstOrDefault(s => s == "text"))==null)
                AddressFields.Add("text");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Always replaces any existing task, unlike the lazy getter, which keeps the first instance.
    /// </summary>
    public async Task<bool> CreateFulltextQueryTask()
    {
        if (!string.IsNullOrWhiteSpace(Url))
        {
            FulltextLayerQueryTask = new FulltextLayerQueryTask(Url);
            return true;
        }

        return false;
    }


    public async Task<bool> CreateFindTask()
    {
        if (!string.IsNullOrWhiteSpace(Url))
        {
            // Builds a new FindTask from the current Url even if the lazy getter already created
            // one.
            FindTask = new FindTask(Url);
            return true;
        }

        return false;
    }

    public async Task<bool> CreateQueryTask()
    {
        return false;
    }

    /// <summary>
    /// An existing layer is kept even if Url has changed since it was created. The method returns
    /// true whenever Url is not blank.
    /// </summary>
    public bool CreateFeatureLayer()
    {
        if (!string.IsNullOrWhiteSpace(Url))
        {
            if (this.FeatureLayer == null)
                FeatureLayer = new FeatureLayer(new Uri(Url));
            return true;
        }

        return false;
    }

    public void SetMapTipText(string template, Dictionary<string, string> attributes)
    {
        // A null template leaves the previous NoteAttributeResult unchanged.
        if ((template == null))
            return;
        var resultText = template;
        // Only the "{#NL}" and "{#nl}" spellings become CRLF, while NoteAttributesList drops the
        // marker in any case.
        resultText = resultText.Replace("{#NL}", "\r\n");
        resultText = resultText.Replace("{#nl}", "\r\n");
        // Each "{key}" is replaced by its value. For example "{Obec}{#NL}{Cast}" with Obec=Praha
        // and Cast=Centrum gives "Praha\r\nCentrum". Placeholders with no matching key stay as
        // literal text.
        attributes.ForEach(p => resultText = resultText.Replace("{" + p.Key + "}", p.Value));
        NoteAttributeResult = resultText;
    }


    private FindTask _findTask;
    private FulltextLayerQueryTask _fulltextLayerQueryTask;

    [Browsable(false)]
    [JsonIgnore]
    public FindTask FindTask
    {
        // Created from Url on first read and then reused until CreateFindTask or the setter
        // replaces it.
        get => _findTask ??= new FindTask(Url);
        set => _findTask = value;
    }


    [Browsable(false)]
    [JsonIgnore]
    public FulltextLayerQueryTask FulltextLayerQueryTask
    {
        get => _fulltextLayerQueryTask ??= new FulltextLayerQueryTask(Url);
        set => _fulltextLayerQueryTask = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void CreateServiceFeatureTable()
    {
        try
        {
            // With no URL the previous ServiceFeatureTable is kept, not cleared.
            if (string.IsNullOrEmpty(_url))
            {
                return;
            }
            // The URL is the service URL, a slash, LayerIds and an optional token query. For
            // example ".../MapServer", "3" and "abc" give ".../MapServer/3?token=abc". The token
            // is read now, so a later renewal does not reach this table.
            var oracleServiceFeatureTable = new ServiceFeatureTable(new Uri(_url + "/" + LayerIds + (string.IsNullOrEmpty(Token) ? "" : "?token=" + Token)));
            ServiceFeatureTable = oracleServiceFeatureTable;
        }
        catch (Exception)
        {
            // A URL that cannot be parsed, or any other failure while constructing the table,
            // leaves the property null rather than passing the exception on.
            ServiceFeatureTable = null;
        }
    }

    [Browsable(false)]
    public string DisplayFieldName
    {
        get => _displayFieldName;
        set
        {
            _displayFieldName = value;
            PropertyChanged.Raise(() => DisplayFieldName);
        }
    }

    private string _displayFieldName;

    [Browsable(false)] public List<MapServiceSubLayer> SubLayers { get; set; }
}

/// <summary>
/// Data holder for one sub-layer of a map service: its id, name and attribute names. FindAddress
/// keeps these in SubLayers, which its constructor creates empty.
/// </summary>
public class MapServiceSubLayer
{
    public string Id { get; set; }
    public string Name { get; set; }
    public List<string> Attributes { get; set; }
}

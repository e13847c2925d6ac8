/*
 * Holds the settings and runtime state of one reverse-geocoding source: a service address, an
 * optional token endpoint and credentials, the search distance, scale limits and how results are
 * shown. Most setters store the value and raise PropertyChanged through the Raise extension, so
 * bound views update. StartTokenReload fetches a token and then repeats the fetch on a
 * DispatcherTimer; each fetch stores Token and then calls CreateLocator, which builds a new
 * LocatorTask with the token appended to Url. Setting LocatorProfile refills DisplayAddressFields,
 * whose first entry "-" is what IsTemplateText tests the selection against. Properties marked
 * JsonIgnore hold runtime objects and are left out of Newtonsoft JSON.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Media;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.Tasks.NetworkAnalysis;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.EsriUtils;

namespace WELNEVEL.SpatialInfoPlugin.Models
{
    public class ReverseGeocode : INotifyPropertyChanged
    {
        private static readonly ILogger<ReverseGeocode> Logger = WELNEVEL.GisCore.LogHelpers.ApplicationLogging.CreateLogger<ReverseGeocode>();
        
        #region Consts

        /// <summary>
        /// Address field names used when the profile is Nisizs; the LocatorProfile setter splits
        /// this on commas into 19 separate entries, kept in this order.
        /// </summary>
        private const string NisizsAddressFields = "statNazev,statKod,krajNazev,krajKod,okresNazev,okresKod,obecNazev,obecKod,castObceNazev,castObceKod,zsjNazev,zsjKod,uliceNazev,uliceKod,adresaCisloDomovni,adresaCisloOrientacni,adresaCisloOrientacniPismeno,adresaKod,adresaTypCisla";


        #endregion

        #region Fields

        /// <summary>
        /// The LocatorProfile setter clears and refills this same instance once it exists, so views
        /// bound to it see the change without the collection being replaced.
        /// </summary>
        private ObservableCollection<string> _displayAddressFields;

        /// <summary>
        /// Default is ARGB (140, 255, 0, 0): red with alpha 140 of 255, so marked shapes stay
        /// partly see-through over the map.
        /// </summary>
        [DisplayName("Barva tvaru")]
        [Category("Výsledek")]
        [Description("Barva tvaru označujícího nalezené prvky")]
        public Color Color { get; set; } = Color.FromArgb(140, 255, 0, 0);

        private string _displayName;

        /// <summary>
        /// Default search radius, in metres as the Distance description states.
        /// </summary>
        private double _distance = 20;

        private LocatorTask _locator;

        /// <summary>
        /// Starts as an empty string, not null, so bindings read text before the first result.
        /// </summary>
        private string _result = string.Empty;

        private string _selectedAddressField;

        /// <summary>
        /// A new source is active by default.
        /// </summary>
        private bool _isUse = true;

        private string _text;

        private List<string> _addressFields;

        private List<string> _candidateFields;

        private LocatorProfile _locatorProfile;

        private bool _isVisibleEmptyResult;

        private string _url;

        /// <summary>
        /// Kept in a field so StartTokenReload can stop the previous timer before it creates a new
        /// one.
        /// </summary>
        private DispatcherTimer _tokenReloadTimer;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the service and token addresses and the credentials and creates a fresh
        /// CancellationTokenSource for this instance.
        /// </summary>
        public ReverseGeocode(string url,string getTokenUrl,NetworkCredential networkCredential)
        {
            Url = url;
            GetTokenUrl = getTokenUrl;
            CancellationTokenSource = new CancellationTokenSource();
            NetworkCredential = networkCredential;
            // Uuid has no initialiser, so at this point it is blank and a new GUID is assigned;
            // any later assignment to Uuid replaces it.
            if (string.IsNullOrWhiteSpace(Uuid))
            {
                Uuid = Guid.NewGuid().ToString();
            }
           
        }

        #endregion

        #region Properties

        /// <summary>
        /// Filled by GetToken and read by CreateLocator, which appends it to Url as the token query
        /// parameter; not serialized.
        /// </summary>
        [Browsable(false)]
        [JsonIgnore]
        public string Token { get; set; }

        [Browsable(false)]
        public string GetTokenUrl { get; set; }

        [Browsable(false)]
        [JsonIgnore]
        public CancellationTokenSource CancellationTokenSource { get; set; }

        [Browsable(false)]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                PropertyChanged.Raise(() => DisplayName);
            }
        }

        /// <summary>
        /// Unlike most properties here, setting Url raises no change notification; the new address
        /// takes effect only at the next CreateLocator call.
        /// </summary>
        [Browsable(false)]
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        [Browsable(false)]
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                PropertyChanged.Raise(() => Text);
            }
        }

        [Browsable(false)]
        public ObservableCollection<string> DisplayAddressFields
        {
            get { return _displayAddressFields; }
            set
            {
                _displayAddressFields = value;
                PropertyChanged.Raise(() => DisplayAddressFields);
            }
        }

        /// <summary>
        /// Also raises IsTemplateText, because that value is computed from this field and has no
        /// setter of its own.
        /// </summary>
        [Browsable(false)]
        public string SelectedAddressField
        {
            get { return _selectedAddressField; }
            set
            {
                _selectedAddressField = value;
                PropertyChanged.Raise(() => SelectedAddressField);
                PropertyChanged.Raise(() => IsTemplateText);
            }
        }

        /// <summary>
        /// Replaced by a new LocatorTask on every successful CreateLocator call.
        /// </summary>
        [Browsable(false)]
        [JsonIgnore]
        public LocatorTask Locator
        {
            get { return _locator; }
            set
            {
                _locator = value;
                PropertyChanged.Raise(() => Locator);
            }
        }

        [DisplayName("Distance")]
        [Category("Obecné")]
        [Description("Max. vzdálenost v [m] v níž se vyhledává objekt")]
        public double Distance
        {
            get { return _distance; }
            set
            {
                _distance = value;
                PropertyChanged.Raise(() => Distance);
            }
        }

        /// <summary>
        /// Runtime output only; excluded from JSON and hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        [JsonIgnore]
        public string Result
        {
            get { return _result; }
            set
            {
                _result = value;
                PropertyChanged.Raise(() => Result);
            }
        }

        [Browsable(false)]
        public List<string> CandidateFields
        {
            get { return _candidateFields; }
            set
            {
                _candidateFields = value;
                PropertyChanged.Raise(() => CandidateFields);
            }
        }

        [Browsable(false)]
        public List<string> AddressFields
        {
            get { return _addressFields; }
            set
            {
                _addressFields = value;
                PropertyChanged.Raise(() => AddressFields);
            }
        }

        /// <summary>
        /// Rebuilds DisplayAddressFields from scratch: "-" first, then the fields for the profile.
        /// Normal, GeocodeArcGis and Welnevel read AddressFields, so it must be set before this
        /// setter runs or ForEach is called on null; Nisizs uses the constant list and does not
        /// need it.
        /// </summary>
        [DisplayName("Profil")]
        [Category("Obecné")]
        [Description("Podle typu lokátoru nastaví specifické vlastnosti")]
        public LocatorProfile LocatorProfile
        {
            get { return _locatorProfile; }
            set
            {
                _locatorProfile = value;
                // On the first assignment the list is created; afterwards it is cleared, so
                // entries from the previous profile do not pile up.
                if (DisplayAddressFields == null)
                {
                    DisplayAddressFields = new ObservableCollection<string>();
                }
                else
                {
                    DisplayAddressFields.Clear();
                }
                // "-" is added first, so it is always at index 0; CreateLocator's FirstOrDefault
                // picks it when nothing is selected, which makes IsTemplateText true.
                DisplayAddressFields.Add("-");
                // A profile value without a case here leaves the list holding only "-".
                switch (value)
                {
                    case LocatorProfile.Normal:
                        AddressFields.ForEach(s => DisplayAddressFields.Add(s));
                        break;
                    case LocatorProfile.GeocodeArcGis:
                        AddressFields.ForEach(s => DisplayAddressFields.Add(s));
                        break;
                    case LocatorProfile.Nisizs:
                        // Example: the 19 names in the constant plus the leading "-" give a list
                        // of 20 entries.
                        NisizsAddressFields.Split(',').ForEach(s => DisplayAddressFields.Add(s));
                        break;
                    case LocatorProfile.Welnevel:
                        AddressFields.ForEach(s => DisplayAddressFields.Add(s));
                        break;
                }

                PropertyChanged.Raise(() => DisplayAddressFields);
                PropertyChanged.Raise(() => LocatorProfile);
            }
        }

        [Browsable(false)]
        [JsonIgnore]
        public bool IsTemplateText
        {
            // True only for the exact string "-"; a null selection, before anything is chosen,
            // gives false.
            get { return SelectedAddressField == "-"; }
        }

        [DisplayName("Zobrazovat prázdný výsledek")]
        [Category("Výsledek")]
        [Description("Zobrazuje prázdné výsledky")]
        public bool IsVisibleEmptyResult
        {
            get { return _isVisibleEmptyResult; }
            set
            {
                _isVisibleEmptyResult = value;
                PropertyChanged.Raise(() => IsVisibleEmptyResult);
            }
        }

        [Browsable(false)]
        public NetworkCredential NetworkCredential { get; set; }

        [Browsable(false)]
        public string Uuid { get; set; }

        [DisplayName("Aktivní")]
        [Category("Obecné")]
        [Description("Aktivní pro aktuální kontext")]
        public bool IsUse
        {
            get { return _isUse; }
            set
            {
                _isUse = value;
                PropertyChanged.Raise(() => IsUse);
            }
        }

        [JsonIgnore]
        [Browsable(false)]
        public int ErrorCount { get; set; }

        [DisplayName("Zobrazovat jako maptip")]
        [Category("Výsledek")]
        [Description("Zobrazuje jako maptip v mapě.")]
        public bool IsMaptip { get; set; }

        /// <summary>
        /// Null means no limit is stored for this end of the scale range.
        /// </summary>
        [DisplayName("Do")]
        [Category("Měřítko")]
        [Description("Max. měřítko (nejmenší číslo) pro které se provádí identifikace")]
        public int? MaxScale { get; set; }

        [DisplayName("Od")]
        [Category("Měřítko")]
        [Description("Min. měřítko (největší číslo) pro které se provádí identifikace")]
        public int? MinScale { get; set; }

        [DisplayName("Zobrazovat tvary")]
        [Category("Výsledek")]
        [Description("Zobrazí tvar, ke kterému se vztahuje daný maptip")]
        public bool IsShowGraphic { get; set; }

        [Browsable(false)]
        [JsonIgnore]
        public Esri.ArcGISRuntime.Geometry.Geometry ResultGeometry { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Order matters: Token must be stored before CreateLocator runs, because CreateLocator
        /// reads it to build the locator address.
        /// </summary>
        private async Task GetToken(string getTokenUrl)
        {
            Token = await ArcGisServerTokenManager.GetArcgisServerTokenAsync(getTokenUrl);
            await CreateLocator();
        }

        /// <summary>
        /// Fetches the token now and renews it every TokenExpirationTime seconds.
        /// </summary>
        public void StartTokenReload()
        {
            // Stopping first means a repeated call does not leave an earlier timer still firing.
            _tokenReloadTimer?.Stop();
            // With no token endpoint the method returns after stopping the timer, so no locator is
            // built here and the caller has to call CreateLocator itself.
            if (string.IsNullOrWhiteSpace(GetTokenUrl)) return;
            // The first fetch is started without being awaited, so this method returns before the
            // token arrives.
            GetToken(GetTokenUrl);
            // The interval is SpatialInfoPlugin.TokenExpirationTime read as seconds; a
            // DispatcherTimer raises Tick on the dispatcher of the thread that created it.
            _tokenReloadTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(SpatialInfoPlugin.TokenExpirationTime) };
            _tokenReloadTimer.Tick += async (sender, args) => await GetToken(GetTokenUrl);
            _tokenReloadTimer.Start();
        }

        /// <summary>
        /// Returns false and leaves Locator unchanged when Url is null. Otherwise the address is
        /// Url alone when Token is empty, or Url + "?token=" + Token, for example Url "U" with
        /// Token "T" gives "U?token=T".
        /// </summary>
        public async Task<bool> CreateLocator()
        {
            if (Url != null)
            {
                Locator = new LocatorTask(new Uri(Url + (string.IsNullOrEmpty(Token) ? "" : "?token=" + Token)));
                // A default is chosen only when nothing is selected yet and the profile has filled
                // the list; an existing selection survives locator rebuilds.
                if (string.IsNullOrEmpty(SelectedAddressField) && DisplayAddressFields != null)
                {
                    SelectedAddressField = DisplayAddressFields.FirstOrDefault();
                }
                
                return true;
            }

            return false;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}

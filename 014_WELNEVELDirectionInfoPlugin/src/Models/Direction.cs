/*
 * Holds the settings and runtime state of one direction layer. These cover where its target points
 * come from (a service URL with an optional token, or a database table), how its lines and labels
 * are drawn and at which scales, and which of three modes is on. Settings carry property-grid
 * attributes, while JsonIgnore marks runtime lists, graphics and tasks that are not saved. Two
 * dispatcher timers run on the UI thread. One renews Token from GetTokenUrl; the other calls
 * DownloadAllFromDb every ReloadDatabaseTime seconds while ShapeAttribute is empty, refilling
 * AllTargetList with converted points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.NetworkAnalysis;
using Esri.ArcGISRuntime.UI;
using Newtonsoft.Json;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.DirectionInfoPlugin.DAO;
using WELNEVEL.DirectionInfoPlugin.Models.Enums;

namespace WELNEVEL.DirectionInfoPlugin.Models
{
    /// <summary>
    /// Směr
    /// </summary>
    public class Direction : INotifyPropertyChanged
    {
        #region fields

        private List<string> _attributes;
        private string _displayName;
        private double? _minScale;
        private double? _maxScale;
        private string _selectedAttribute;
        private Color _backgroundFontColor = Colors.WhiteSmoke;
        private Color _fontColor = Colors.Black;
        private Color _lineColor = Colors.Red;
        private int _lineThickness = 5;
        private int _maxCount = 3;
        private int _maxDistance = 20; // 20 km
        private int _fontSize = 12;
        private SDEDatabaseVendor _dbVendor;
        /// <summary>
        /// Created once in the constructor and kept for the object's lifetime, so the
        /// ShapeAttribute and ReloadDatabaseTime setters can stop, restart and retime it at any
        /// point after construction.
        /// </summary>
        private readonly DispatcherTimer _timerReload;
        private int _reloadDatabaseTime;
        private string _shapeAttribute;
        private int _databaseMaxCount = 1000;
        private bool _center;
        private bool _cursor;
        private bool _closestFacilities;
        /// <summary>
        /// Created only when the constructor receives a token URL; otherwise it stays null, and
        /// this class does not fill Token.
        /// </summary>
        private DispatcherTimer _tokenReloadTimer;
        private bool _visibility;
        #endregion


        #region constructors

        /// <summary>
        /// Konstruktor tříedy <see cref="Direction"/>
        /// </summary>
        /// <param name="url">Url pro stažení dat z tabulky</param>
        /// <param name="getTokenUrl">Url pro získání tokenu pro přístup do datasetu</param>
        public Direction(string url,string getTokenUrl, NetworkCredential credential)
        {
            // Null arguments become an empty string or an empty credential, so these three start
            // out non-null even when the caller passes nothing.
            Url = url ?? string.Empty;
            GetTokenUrl = getTokenUrl ?? string.Empty;
            Credential = credential ?? new NetworkCredential();
            ArrowList = new List<ScreenArrow>();
            TargetList = new List<MapPoint>();
            TextList = new List<string>();
            AllTargetList = new List<PointDistance>();
            // The interval comes from ReloadDatabaseTime, and the check below starts the timer
            // only for a positive value. Later, the ReloadDatabaseTime and ShapeAttribute setters
            // stop, retime and restart it under their own rule.
            _timerReload = new DispatcherTimer()
            {
                Interval = TimeSpan.FromSeconds(ReloadDatabaseTime)
            };
            _timerReload.Tick += TimerReloadOnTick;
            if (ReloadDatabaseTime > 0)
            {
                _timerReload.Start();
            }
            if (!string.IsNullOrWhiteSpace(getTokenUrl))
            {
                // This call is not awaited, so the constructor returns before the token arrives.
                // Token stays null until the first request completes, and each tick of the timer
                // below replaces it.
                GetToken(getTokenUrl);
                _tokenReloadTimer = new DispatcherTimer()
                {
                    Interval = TimeSpan.FromMinutes(DirectionInfoPlugin.TokenExpirationTime)
                };
                _tokenReloadTimer.Tick  += async (sender, args) => await GetToken(getTokenUrl);
                _tokenReloadTimer.Start();
            }
            RouteGraphics = new List<Graphic>();
            // The new GUID is only a starting value; a Uuid assigned afterwards, for example while
            // deserializing, replaces it.
            if (string.IsNullOrWhiteSpace(Uuid))
            {
                Uuid = Guid.NewGuid().ToString();
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Browsable(false) keeps a property out of the property grid, but without JsonIgnore it is
        /// still serialized with the other settings. Grid-visible settings use DisplayName,
        /// Category and Description for their label, group and help text.
        /// </summary>
        [Browsable(false)] 
        public string GetTokenUrl { get; set; }

        [Browsable(false)] 
        public NetworkCredential Credential { get; set; }

        /// <summary>
        /// JsonIgnore keeps the short-lived token out of saved settings; it is fetched again from
        /// GetTokenUrl at construction and on each renewal tick.
        /// </summary>
        [Browsable(false)]
        [JsonIgnore]
        public string Token { get; set; }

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
        public List<string> Attributes
        {
            get => _attributes;
            set
            {
                _attributes = value;
                PropertyChanged.Raise(() => Attributes);
            }
        }

        [Browsable(false)]
        public string SelectedAttribute
        {
            get => _selectedAttribute;
            set
            {
                _selectedAttribute = value;
                PropertyChanged.Raise(() => SelectedAttribute);
            }
        }

        [DisplayName("Od (Min)")]
        [Category("Měřítko")]
        [Description("Minimální měřítko pro zobrazení (největší číslo). Zobrazit paprsek v měřítku počínaje od zadaného (např. 1:500000) a ve všech větších (např 1:10000).")]
        public double? MinScale
        {
            // Nullable, so an unset scale bound is distinct from 0.
            get => _minScale;
            set
            {
                _minScale = value;
                PropertyChanged.Raise(() => MinScale);
            }
        }

        [DisplayName("Do (Max)")]
        [Category("Měřítko")]
        [Description("Maximální měřítko pro zobrazení (nejmenší číslo). Přestat zobrazovat paprsek při překročení zadaného měřítka, tzn. při větším měřítku (menším čísle měřítka) se tedy již nezobrazuje.")]
        public double? MaxScale
        {
            get => _maxScale;
            set
            {
                _maxScale = value;
                PropertyChanged.Raise(() => MaxScale);
            }
        }

        [DisplayName("Max. počet")]
        [Category("Obecné")]
        [Description("Určuje maximální počet vykreslovaných spojnic. Maximální možný počet spojnic je 20.")]

        public int MaxCount
        {
            get => _maxCount;
            set
            {
                // Caps the count at 20, e.g. 35 becomes 20 and 7 stays 7. Values at or below 20,
                // including zero or negative ones, pass through unchanged.
                _maxCount = value > 20 ? 20 : value;
                PropertyChanged.Raise(() => MaxCount);
            }
        }


        [DisplayName("Max. okolí")]
        [Category("Obecné")]
        [Description("Určuje maximální vzdálenost, v níž se hledají nejbližší objekty (zadáváno v km)")]
        public int MaxDistance
        {
            get => _maxDistance;
            set
            {
                _maxDistance = value;
                PropertyChanged.Raise(() => MaxDistance);
            }
        }

        [DisplayName("Barva paprsku")]
        [Category("Paprsek")]
        [Description("")]
        public Color LineColor
        {
            get => _lineColor;
            set
            {
                _lineColor = value;
                PropertyChanged.Raise(() => LineColor);
                // LineBrush is derived from LineColor, so bindings to the brush must be told it
                // changed too.
                PropertyChanged.Raise(() => LineBrush);
            }
        }

        [DisplayName("Barva písma")]
        [Category("Paprsek")]
        [Description("Barva písma popisku paprsku")]
        public Color FontColor
        {
            get => _fontColor;
            set
            {
                _fontColor = value;
                PropertyChanged.Raise(() => FontColor);
            }
        }

        [DisplayName("Barva pozadí písma")]
        [Category("Paprsek")]
        public Color BackgroundFontColor
        {
            get => _backgroundFontColor;
            set
            {
                _backgroundFontColor = value;
                PropertyChanged.Raise(() => BackgroundFontColor);
            }
        }

        [DisplayName("Velikost písma")]
        [Category("Paprsek")]
        [Description("Velikost písma popisku paprsku")]

        public int FontSize
        {
            get => _fontSize;
            set
            {
                _fontSize = value;
                PropertyChanged.Raise(() => FontSize);
            }
        }

        [DisplayName("Tloušťka paprsku")]
        [Category("Paprsek")]
        [Description("")]

        public int LineThickness
        {
            get => _lineThickness;
            set
            {
                _lineThickness = value;
                PropertyChanged.Raise(() => LineThickness);
            }
        }

        [DisplayName("Database Vendor")]
        [Category("MapServer")]
        [Description("Rychlost zobrazení paprsků je možné zvýšit, pokud je geometrie uložena v nativním formátu dané databáze")]

        public SDEDatabaseVendor DbVendor
        {
            get => _dbVendor;
            set
            {
                _dbVendor = value;
                PropertyChanged.Raise(() => DbVendor);
            }
        }

        [Browsable(false)]
        public string Url { get; set; }

        [JsonIgnore]
        [Browsable(false)]
        public List<ScreenArrow> ArrowList { get; private set; }

        [JsonIgnore]
        [Browsable(false)]
        public List<MapPoint> TargetList { get; private set; }

        [JsonIgnore]
        [Browsable(false)]
        public List<string> TextList { get; private set; }

        [JsonIgnore]
        [Browsable(false)]
        public Brush LineBrush => new SolidColorBrush(LineColor);

        [JsonIgnore]
        [Browsable(false)]
        public CancellationTokenSource TokenSource { get; set; }

        [Browsable(false)]
        public string ConnectionString { get; set; }

        [Browsable(false)]
        public string TableName { get; set; }

        [Browsable(false)]
        public string XAttribute { get; set; }

        [Browsable(false)]
        public string YAttribute { get; set; }

        [Browsable(false)]
        public SqlDbType DbType { get; set; }

        [Browsable(false)]
        public EpsgCodes DBEpsgCode { get; set; }

        [DisplayName("Shape")]
        [Description("Sloupec obsahující nativní geometrii prvku")]
        [Category("Databáze")]
        public string ShapeAttribute
        {
            get => _shapeAttribute;
            set
            {
                _shapeAttribute = value;
                // The periodic reload runs only while no native shape column is named and the
                // interval is positive. Naming a shape column, or clearing it while the interval
                // is 0, stops the timer. This setter raises no change notification.
                if (string.IsNullOrWhiteSpace(value) && ReloadDatabaseTime > 0)
                {
                    _timerReload.Start();
                }
                else
                {
                    _timerReload.Stop();
                }   
            }
        }

        [DisplayName("Refresh dat")]
        [Description("Refresh dat [s], hodnota 0 = vypnutý refresh")]
        [Category("Databáze")]
        public int ReloadDatabaseTime
        {
            get => _reloadDatabaseTime;
            set
            {
                // Stopping first makes the new interval count from now. For example, 30 with no
                // ShapeAttribute restarts ticks every 30 seconds, while 0 leaves the timer
                // stopped.
                _timerReload.Stop();
                _reloadDatabaseTime = value;
                _timerReload.Interval = TimeSpan.FromSeconds(value);
                if (ReloadDatabaseTime > 0 && string.IsNullOrWhiteSpace(ShapeAttribute))
                {
                    _timerReload.Start();
                }
            }
        }



        [JsonIgnore]
        [Browsable(false)]
        public List<PointDistance> AllTargetList { get; set; }

        [JsonIgnore]
        [Browsable(false)]
        public string XString { get; set; }

        [JsonIgnore]
        [Browsable(false)]
        public string YString { get; set; }

        [DisplayName("Max. počet")]
        [Description("Maximalní počet prvků stažených z databáze")]
        [Category("Databáze")]
        public int DatabaseMaxCount
        {
            get => _databaseMaxCount;
            set
            {
                _databaseMaxCount = value;
                // Changing the limit drops the cached points, so none fetched under the old limit
                // remain. The list refills on the next DownloadAllFromDb, and no change
                // notification is raised.
                if (AllTargetList != null)
                {
                    if (AllTargetList.Any())
                    {
                        AllTargetList.Clear();
                    }
                }
            }
        }

        [DisplayName("Zobrazit od středu")]
        [Description("Zobrazit paprsky vycházející se středu mapového pole")]
        [Category("Paprsek")]
        public bool Center
        {
            get => _center;
            set
            {
                // Only the Center mode drives Visibility: turning it on shows the direction and
                // turning it off hides it, whatever the other two modes hold.
                Visibility = value;
                if (value)
                {
                    // Writes the other modes' backing fields directly and raises their
                    // notifications by hand. The three modes exclude each other only when one is
                    // switched on; switching one off leaves the others as they are.
                    _cursor = false;
                    _closestFacilities = false;
                    PropertyChanged.Raise(() => Cursor);
                    PropertyChanged.Raise(() => ClosestFacilities);
                }
                _center = value;
                PropertyChanged.Raise(() => Center);
            }
        }

        [Browsable(false)]
        public bool Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                PropertyChanged.Raise(() => Visibility);
            }
        }

        [JsonIgnore]
        [Browsable(false)]
        public bool Cursor
        {
            get => _cursor;
            set
            {
                // Follows the same exclusive rule as Center, but it leaves Visibility alone. Being
                // JsonIgnore, it is not saved, so of the three modes only Center survives
                // serialization.
                if (value)
                {
                    _closestFacilities = false;
                    _center = false;
                    PropertyChanged.Raise(() => ClosestFacilities);
                    PropertyChanged.Raise(() => Center);
                }
                _cursor = value;
                PropertyChanged.Raise(() => Cursor);
            }
        }

        [JsonIgnore]
        [Browsable(false)]
        public bool ClosestFacilities
        {
            get => _closestFacilities;
            set
            {
                // Turning this mode on clears Cursor and Center through their fields, and like
                // Cursor it does not change Visibility.
                if (value)
                {
                    _cursor = false;
                    _center = false;
                    PropertyChanged.Raise(() => Cursor);
                    PropertyChanged.Raise(() => Center);
                }
                _closestFacilities = value;
                PropertyChanged.Raise(() => ClosestFacilities);
            }
        }

        /// <summary>
        /// Route graphics, the map point graphic and the routing task are runtime objects, kept out
        /// of saved settings by JsonIgnore.
        /// </summary>
        [JsonIgnore]
        [Browsable(false)]
        public List<Graphic> RouteGraphics { get; set; }

        [JsonIgnore]
        [Browsable(false)]
        public Graphic MapPointGraphic { get; set; }

        [JsonIgnore]
        [Browsable(false)]
        public RouteTask RouteTask { get; set; }

        [DisplayName("Where")]
        [Description("Doplňková SQL  podmínka na prvky v databázové tabulce")]
        [Category("Databáze")]
        public string AddWhere { get; set; }

        [Browsable(false)]
        public string Uuid { get; set; }

        #endregion

        #region private methods

        /// <summary>
        /// Tick handlers must return void, so the reload is awaited inside an async void method.
        /// </summary>
        private async void TimerReloadOnTick(object sender, EventArgs eventArgs)
        {
            await DownloadAllFromDb();
        }

        /// <summary>
        /// Public so a reload can be forced outside the timer; the loaded result replaces
        /// AllTargetList instead of being merged into it.
        /// </summary>
        public async Task DownloadAllFromDb()
        {
            var mapPoints = await DirectionDbLoader.GetAllValuesAsync(this);
            // A null result from the loader leaves the previous points in place, so a null read
            // does not empty the list.
            if (mapPoints != null)
            {
                AllTargetList.Clear();
                mapPoints.ForEach(mapPoint =>
                {
                    // Each loaded point goes through CoordinateNormalizer.ConvertToSjtsk and is
                    // stored as a new MapPoint built from its two outputs in order; Distance is
                    // left null.
                    CoordinateNormalizer.ConvertToSjtsk(mapPoint.X, mapPoint.Y, out var lat, out var lon);
                    AllTargetList.Add(new PointDistance
                    {
                        Point = new MapPoint(lat, lon)
                    });
                });
            }

        }
        
        private async Task GetToken(string getTokenUrl)
        {
            // Each call overwrites Token with whatever the manager returns.
            Token = await ArcGisServerTokenManager.GetArcgisServerTokenAsync(getTokenUrl);
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}

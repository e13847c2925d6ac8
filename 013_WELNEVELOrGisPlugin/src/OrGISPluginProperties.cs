/*
 * Holds the plugin's editable settings for data sources, allowed map edits, scale limits, the SaP
 * feed, sirens, caller lookup and dynamic layers. The property grid reads them through the
 * Category, DisplayName and Description attributes. The constructor first fills the hidden table
 * names and then calls SetDefaultValues, which assigns most other settings. Calling
 * SetDefaultValues again later resets those settings but never the table names. Properties with a
 * backing field call Raise on PropertyChanged on every set, with no equality check, while
 * auto-properties change silently. Only the first kind can drive live UI updates.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using Microsoft.Extensions.Logging;
using System.Text.Json;
using System.Windows.Media;

namespace WELNEVEL.OrGISPlugin
{
    /// <summary>
    /// Settings object for the plugin, built on the base CommonProperties and exposed to an editor
    /// through System.ComponentModel attributes. The base receives the logger and service provider,
    /// and GetPluginInfo later uses that provider to reach the plugin instance.
    /// </summary>
    public class OrGISPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for VoxSirenEnabled. SetDefaultValues never assigns it, so after
        /// construction it keeps the bool default of false until something sets it.
        /// </summary>
        bool _isEnabledSirenVox;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Sirény VOX"), Description("Zobrazení a ovládání sirén ze systému VOX integrací s ISV6")]
        public bool VoxSirenEnabled
        {
            get { return _isEnabledSirenVox; }
            set
            {
                _isEnabledSirenVox = value;
                // The lambda names the property in a compiler-checked way, so a rename of
                // VoxSirenEnabled is carried into the notification along with the property. The
                // setter calls this on every set, including when the new value equals the old one.
                PropertyChanged.Raise(() => VoxSirenEnabled);
            }
        }

        /// <summary>
        /// Backing field for FeatureLayerZpv, declared apart from its property. SetDefaultValues
        /// sets it to an empty string through the property, which also raises a notification.
        /// </summary>
        string _featureLayerZpv;

        /// <summary>
        /// Passes logger and serviceProvider straight to the base, then fills the internal table
        /// names, and only then applies defaults. Field initializers such as _canMoveFireUnit =
        /// true have already run by the time SetDefaultValues executes.
        /// </summary>
        public OrGISPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider)
            : base(logger, serviceProvider)
        {
            // Schema-qualified names of the database tables the plugin reads, each in the form
            // schema.table under ISV_MAIN. They are assigned only here and SetDefaultValues does
            // not touch them, so a later reset to defaults keeps these names.
            IkisOPtsTableName = "ISV_MAIN.TMAP_O_PTS";
            FireUnitsTableName = "ISV_MAIN.TMAP_JPO";
            TermActTableName = "ISV_MAIN.TMAP_TMI";
            DojezdTableName = "ISV_MAIN.TMAP_DOJEZD";
            ZpvTableName = "ISV_MAIN.TMAP_ZDROJ_PV";
            IncidentTableName = "ISV_MAIN.TMAP_U";
            PegasTableName = "ISV_MAIN.TMAP_SP_BSM";
            VoxTableName = "ISV_MAIN.TMAP_VOX";
            PplTableName = "ISV_MAIN.TMAP_PPL";
            // Runs after the table names so that construction ends with the default set. It
            // overwrites several field initializers: for example _canEdit starts as true, but
            // CanEdit = false inside this call leaves it false.
            SetDefaultValues();
        }

        /// <summary>
        /// Resolves the plugin instance from the service provider held by the base class. With
        /// Microsoft.Extensions.DependencyInjection, GetService returns null when OrGISPlugin is
        /// not registered, so callers can receive null. The implicit conversion to IPluginInfo
        /// requires OrGISPlugin to implement that interface.
        /// </summary>
        public override IPluginInfo GetPluginInfo()
        {
            return ServiceProvider.GetService<OrGISPlugin>();
        }

        /// <summary>
        /// Returns null, so these settings supply no custom WPF UserControl through this method.
        /// Any caller that hosts the result must handle a null control.
        /// </summary>
        public override UserControl GetControl()
        {
            return null;
        }

        /// <summary>
        /// Overrides the base event as a field-like event. Subscriptions made through a base-typed
        /// reference are stored in this class's backing delegate, and every Raise call in the
        /// setters goes to it. Before anyone subscribes, the delegate is null.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Restores the default for most settings, but not for the table names or for ShowSapLabel,
        /// IsSimpleSymbolFor3D, ShowDynamicLayerAed, ShowDynamicLayerFr, ShowDynamicLayerMr and
        /// GisVehicleProvider, which it never assigns. Setters with backing fields raise
        /// PropertyChanged for each assignment here, so a reset fires a burst of notifications once
        /// handlers are attached.
        /// </summary>
        public override void SetDefaultValues()
        {
            ConnectionString = "";
            FeatureLayerZpv = string.Empty;
            FeatureLayerPegas = string.Empty;
            FeatureLayerOPts = string.Empty;
            FeatureLayerTmi = string.Empty;
            FeatureLayerJpo = string.Empty;
            FeatureLayerIncident = string.Empty;
            // None is 1, not the enum's zero value. An unassigned ConnectionType would read as
            // Database (0), so this explicit assignment is what makes the default "no active
            // connection".
            ActiveConnection = ConnectionType.None;
            // LogLevel is a long, and the default level here is 1. This class does not check the
            // value against any range.
            LogLevel = 1;


            // All edit and move permissions default to off, which overrides the true initializers
            // on fields such as _canMoveFireUnit, _canCreateObject and _canEdit.
            CanMoveFireUnit = false;
            CanCreateObject = false;
            CanMoveObject = false;
            CanCreateTermAction = false;
            CanMoveTermAction = false;
            CanCreateIncident = false;
            CanMoveIncident = false;
            CanSelectIncident = false;
            CanEdit = false;
            CanPositionClick = false;
            IncidentOverviewIsVisible = false;
            IsShowIncidentInOverviewMap = false;
            CanMoveZpv = false;
            CanAddZpv = false;
            CanNewFeatureFromMap = false;




            // Scale thresholds are compared as map scale denominators. Objects, fire units, ZPV,
            // Pegas and VOX sirens default to 100000, while term actions and camps default to
            // 400000, four times larger.
            ObjectsScaleThreshold = 100000;
            TermActionScaleThreshold = 400000;
            CampScaleThreshold = 400000;
            FireUnitScaleThreshold = 100000;
            ZpvScaleThreshold = 100000;
            PegasScaleThreshold = 100000;
            VoxSirenScaleThreshold = 100000;
            // Scale used for the detailed zoom. At 5000 it is twenty times more detailed than the
            // 100000 object threshold, so a zoom to this scale falls inside every layer limit set
            // above.
            DefaultZoomScale = 5000;
            IsShowProximityCircleOverviewMap = true;


            SAPServicePath = string.Empty;
            SAPName = string.Empty;
            SAPPassword = string.Empty;
            // The units differ between these two values. SAPTimer is in seconds, so 30 means a
            // refresh every 30 s. SAPTimeout is in milliseconds, so 3000 means 3 s for each load.
            SAPTimer = 30;
            SAPTimeout = 3000;
            // Errors while loading SaP default to a popup notification. The enum comes from the
            // GisCore plugin interfaces.
            NotificationSaP = GisCore.PluginInterfaces.NotificationTargetEnum.PopupNotification;
            SAPRegionId = string.Empty;
            // Default attribute names read from the siren map-service layer, one for the siren
            // address and one for the siren type. They must match field names in the service that
            // SireneUrl points to.
            AttributeAddressSirensLayer = "majitel";
            AttributeTypeSirensLayer = "ec";

            SireneUrl = string.Empty;
            // The siren layer threshold is an int, unlike the long thresholds above, and its
            // default of 200000 lies between the 100000 and 400000 used for the dynamic layers.
            MaxSireneScale = 200000;
            SireneMapTip = string.Empty;

            ConnectionStringO2CallerSector = string.Empty;
            TableNameO2CallerSector = string.Empty;
            GeometryAttributeNameO2CallerSector = string.Empty;
            IdAttributeNameO2CallerSector = string.Empty;

            // The incident endpoint starts empty, with a 60-second refresh. Per the Description,
            // both values apply only to IzsAdmin and IzsMapViewer.
            IncidenEndPoint = string.Empty;
            IncidentRefreshTime = 60;

            // Automatic routes to the incident start off. TimeRoutesToIncident keeps a default of
            // 60 even while the feature is disabled.
            EnabledRoutesToIncident = false;
            TimeRoutesToIncident = 60;

            DynamicLayersExpanderVisible = true;
            // A raw where clause passed on as text. The default limits the KC_U_STAV column to six
            // listed codes, and changing it needs valid SQL for the incident table.
            IncidentWhere = "KC_U_STAV IN (210,400,410,420,430,440)";
            ShowIncidents = false;

            IsShowZoomRibbonGroup = true;
            EvaluateLocationInfo = false;
            ShowDynamicLayerJpo = true;
            ShowDynamicLayerZpv = true;
            ShowDynamicLayerSiren = true;
            ShowDynamicLayerPegas = true;
            ShowDynamicLayerTmi = true;
            ShowDynamicLayerCamp = true;
            ShowDynamicLayerOtherVehicle = true;
            ShowDynamicLayerSap = true;
            ShowDynamicLayerIncident = true;
            ShowDynamicLayerIkisObject = true;
            // Every dynamic layer toggle set here defaults to visible except Stel and CAS boats.
            // AED, first responder and mountain service are not assigned at all.
            ShowDynamicLayerStel = false;

            ShowDynamicLayerCasBoat = false;
            // JPO clustering starts on. It is an auto-property, so turning it on or off raises no
            // change event.
            FireUnitClustering = true;

            EnabledRalriroSearchHelperRibbonButton = false;

            // Default ArcGIS REST MapServer endpoint for the territory service that PPL display
            // needs. It is a fixed host baked into the defaults, so a reset restores it whatever
            // the deployment uses.
            NisizsUzemiServiceUrl = "http://203.0.113.10:6080/arcgis/rest/services/nisizs_uzemi/MapServer";
            // Default provider ID for CAS boats. The property is a nullable long, so clearing it
            // to null is allowed and differs from this value.
            CasBoatProviderId = 900;
            EnableVehicleLabel = false;
            // Both ZZS switches default to false, so the application starts with fire-service
            // icons and texts.
            IsZZS = false;
            IsZZSUdalostText = false;

            EnabledMoveVehicle = false;
            // Radius in metres used when evaluating the surroundings of an incident. The default
            // is 50.
            DistanceIncidentToObjects = 50;
            StelRoadLayerUrl = string.Empty;

            // An alpha of 255 makes the route colour fully opaque. Together with a width of 6.0
            // and a dotted style, this is the default look of closure lines.
            StelRouteColor = Color.FromArgb(255, 138, 43, 226);
            StelRouteWidth = 6.0;
            StelRouteStyle = LineType.Dot;
            EnableShowFeatureCheckBox = false;
            // The proximity-circle button defaults to shown, while the place-name helper checkbox
            // defaults to hidden.
            EnabledShowProximityCheckBox = true;
        }

        #region [Integrace]

        /// <summary>
        /// Per its Description, this controls whether moving a feature passes a reverse-geocoded
        /// place to the dispatcher. It is off by default and, as an auto-property, raises no
        /// notification.
        /// </summary>
        [Category("Integrace"), DisplayName("Evaluate locationInfo"), Description("Při přesunu prvku předává do Spojaře informace o místě zjištění pomocí NIS IZS  reverse geocode")]
        public bool EvaluateLocationInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Oracle connection string for the IS OR database. It defaults to an empty string and is
        /// not validated here.
        /// </summary>
        [Category("Integrace"), DisplayName("Připojovací řetězec"), Description("Připojovací řetězec pro oracle databázi IS OŘ")]
        public string ConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// One of the few data-source URLs that notifies listeners on change. FeatureLayerOPts,
        /// FeatureLayerTmi, FeatureLayerJpo and FeatureLayerIncident are auto-properties and change
        /// silently.
        /// </summary>
        [Category("Integrace"), DisplayName("Feature layer ZPV"), Description("URL služby s vrstvou obsahující zásobování požární vodou")]
        public string FeatureLayerZpv
        {
            get { return _featureLayerZpv; }
            set
            {
                _featureLayerZpv = value;
                PropertyChanged.Raise(() => FeatureLayerZpv);
            }
        }

        string _featureLayerPegas;
        [Category("Integrace"), DisplayName("Feature layer Pegas"), Description("URL služby s vrstvou obsahující Pegas")]
        public string FeatureLayerPegas
        {
            get { return _featureLayerPegas; }
            set
            {
                _featureLayerPegas = value;
                PropertyChanged.Raise(() => FeatureLayerPegas);
            }
        }

        /// <summary>
        /// An auto-property with no change event, so a listener bound to it does not see edits made
        /// at run time.
        /// </summary>
        [Category("Integrace"), DisplayName("Feature layer objekty (PTS)"), Description("URL služby s vrstvou obsahující objekty (PTS)")]
        public string FeatureLayerOPts
        {
            get;
            set;
        }

        [Category("Integrace"), DisplayName("Feature layer TMI"), Description("URL služby s vrstvou obsahující termínovaná opatření (TMI)")]
        public string FeatureLayerTmi
        {
            get;
            set;
        }

        [Category("Integrace"), DisplayName("Feature layer JPO"), Description("URL služby s vrstvou obsahující jednotky požární ochrany")]
        public string FeatureLayerJpo
        {
            get;
            set;
        }

        [Category("Integrace"), DisplayName("Feature layer událostí"), Description("URL služby s vrstvou obsahující události")]
        public string FeatureLayerIncident
        {
            get;
            set;
        }

        /// <summary>
        /// Selects between the database and the map server as the data source. Because Oracle and
        /// HZS alias Database, any of those three names parse to the same value.
        /// </summary>
        [Category("Integrace"), DisplayName("Druh připojení"), Description("Určuje zda je aktivní připojení na databázi nebo na MapServer")]
        public ConnectionType ActiveConnection
        {
            get;
            set;
        }

        [Category("Ostatní"), DisplayName("LOG level"), Description("Úroveň zapisování logů")]
        public long LogLevel
        {
            get;
            set;
        }

        #endregion // [Integrace]

        #region [Povolit]

        /// <summary>
        /// The initializer sets true, but the constructor's call to SetDefaultValues sets it to
        /// false. The same holds for every Povolit field with an initializer.
        /// </summary>
        bool _canMoveFireUnit = true;
        [Category("Povolit"), DisplayName("Přesun JPO"), Description("")]
        public bool CanMoveFireUnit
        {
            get { return _canMoveFireUnit; }
            set
            {
                _canMoveFireUnit = value;
                PropertyChanged.Raise(() => CanMoveFireUnit);
            }
        }

        bool _canCreateObject = true;
        [Category("Povolit"), DisplayName("Nový objekt"), Description("")]
        public bool CanCreateObject
        {
            get { return _canCreateObject; }
            set
            {
                _canCreateObject = value;
                PropertyChanged.Raise(() => CanCreateObject);
            }
        }

        bool _canMoveObject = true;
        [Category("Povolit"), DisplayName("Přesunout objekt"), Description("")]
        public bool CanMoveObject
        {
            get { return _canMoveObject; }
            set
            {
                _canMoveObject = value;
                PropertyChanged.Raise(() => CanMoveObject);
            }
        }

        bool _canCreateTermAction = true;
        [Category("Povolit"), DisplayName("Nová termínovaná událost"), Description("")]
        public bool CanCreateTermAction
        {
            get { return _canCreateTermAction; }
            set
            {
                _canCreateTermAction = value;
                PropertyChanged.Raise(() => CanCreateTermAction);
            }
        }

        bool _canMoveTermAction = true;
        [Category("Povolit"), DisplayName("Přesunout termín. událost"), Description("")]
        public bool CanMoveTermAction
        {
            get { return _canMoveTermAction; }
            set
            {
                _canMoveTermAction = value;
                PropertyChanged.Raise(() => CanMoveTermAction);
            }
        }

        bool _canCreateIncident = true;
        [Category("Povolit"), DisplayName("Nová událost"), Description("")]
        public bool CanCreateIncident
        {
            get { return _canCreateIncident; }
            set
            {
                _canCreateIncident = value;
                PropertyChanged.Raise(() => CanCreateIncident);
            }
        }

        bool _canMoveIncident = true;
        [Category("Povolit"), DisplayName("Přesunout událost"), Description("")]
        public bool CanMoveIncident
        {
            get { return _canMoveIncident; }
            set
            {
                _canMoveIncident = value;
                PropertyChanged.Raise(() => CanMoveIncident);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this field has no true initializer, yet SetDefaultValues still
        /// sets it to false, so after construction its value is the same as theirs.
        /// </summary>
        bool _canSelectIncident;
        [Category("Povolit"), DisplayName("Vybrat událost"), Description("")]
        public bool CanSelectIncident
        {
            get { return _canSelectIncident; }
            set
            {
                _canSelectIncident = value;
                PropertyChanged.Raise(() => CanSelectIncident);
            }
        }

        bool _canEdit = true;
        /// <summary>
        /// Per its Description, turning this off disables the whole editing tool group. This class
        /// only stores the flag and raises the event.
        /// </summary>
        [Category("Povolit"), DisplayName("Editaci incidentů a objektů"), Description("Pokud se vypne tak se vypne celá skupina nástrojů")]
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                _canEdit = value;
                PropertyChanged.Raise(() => CanEdit);
            }
        }

        bool _canPositionClick = true;
        [Category("Povolit"), DisplayName("Zjištění služby"), Description("")]
        public bool CanPositionClick
        {
            get { return _canPositionClick; }
            set
            {
                _canPositionClick = value;
                PropertyChanged.Raise(() => CanPositionClick);
            }
        }

        bool _canMoveZpv;
        [Category("Povolit"), DisplayName("Přesunout ZPV"), Description("")]
        public bool CanMoveZpv
        {
            get { return _canMoveZpv; }
            set
            {
                _canMoveZpv = value;
                PropertyChanged.Raise(() => CanMoveZpv);
            }
        }

        bool _canAddZpv;
        [Category("Povolit"), DisplayName("Nová ZPV"), Description("")]
        public bool CanAddZpv
        {
            get { return _canAddZpv; }
            set
            {
                _canAddZpv = value;
                PropertyChanged.Raise(() => CanAddZpv);
            }
        }

        bool _canNewFeatureFromMap;
        [Category("Povolit"), DisplayName("Převzít polohu z mapy"), Description("")]
        public bool CanNewFeatureFromMap
        {
            get { return _canNewFeatureFromMap; }
            set
            {
                _canNewFeatureFromMap = value;
                PropertyChanged.Raise(() => CanNewFeatureFromMap);
            }
        }

        /// <summary>
        /// It sits in the Povolit region but is shown under Ostatní, because the Category attribute
        /// and not the region decides grouping in the grid.
        /// </summary>
        bool _incidentOverviewIsVisible = true;
        [Category("Ostatní"), DisplayName("Synchronizovat přehledovou mapu událostí"), Description("")]
        public bool IncidentOverviewIsVisible
        {
            get { return _incidentOverviewIsVisible; }
            set
            {
                _incidentOverviewIsVisible = value;
                PropertyChanged.Raise(() => IncidentOverviewIsVisible);
            }
        }

        /// <summary>
        /// This flag changes silently, unlike IncidentOverviewIsVisible above, since it is an
        /// auto-property.
        /// </summary>
        [Category("Zobrazit"), DisplayName("Zobrazovat události v přehledové mapě"), Description("")]
        public bool IsShowIncidentInOverviewMap
        {
            get;
            set;
        }

        #endregion // [Povolit]

        #region [Mezni meritka]

        /// <summary>
        /// Per the Description, objects appear when the map scale is "larger", meaning more zoomed
        /// in, than this number. With the default of 100000, a 1:50000 view counts as more zoomed
        /// in.
        /// </summary>
        [Category("Mezní měřítka"), DisplayName("Měřítko pro zobrazení objektů"), Description("Objekty se v mapě zobrazují když je měřítko větší (tzn. větší přiblížení) než zadané číslo")]
        public long ObjectsScaleThreshold
        {
            get;
            set;
        }

        [Category("Mezní měřítka"), DisplayName("Měřítko pro zobrazení termínovaných opatření"), Description("Opatření se v mapě zobrazují když je měřítko větší (tzn. větší přiblížení) než zadané číslo")]
        public long TermActionScaleThreshold
        {
            get;
            set;
        }

        [Category("Mezní měřítka"), DisplayName("Měřítko pro zobrazení táborů"), Description("Opatření se v mapě zobrazují když je měřítko větší (tzn. větší přiblížení) než zadané číslo")]
        public long CampScaleThreshold
        {
            get;
            set;
        }

        [Category("Mezní měřítka"), DisplayName("Měřítko pro zobrazení JPO"), Description("Požární jednotky se v mapě zobrazují když je měřítko větší (tzn. větší přiblížení) než zadané číslo")]
        public long FireUnitScaleThreshold
        {
            get;
            set;
        }

        [Category("Mezní měřítka"), DisplayName("Měřítko pro zobrazení ZPV"), Description("ZPV se v mapě zobrazují když je měřítko větší (tzn. větší přiblížení) než zadané číslo")]
        public long ZpvScaleThreshold
        {
            get;
            set;
        }

        [Category("Mezní měřítka"), DisplayName("Měřítko pro zobrazení Sirén VOX"), Description("Sirény se v mapě zobrazují když je měřítko větší (tzn. větší přiblížení) než zadané číslo")]
        public long VoxSirenScaleThreshold
        {
            get;
            set;
        }

        /// <summary>
        /// Stored as a double while the other thresholds here are long. SetDefaultValues assigns
        /// the integer 100000, which converts implicitly.
        /// </summary>
        [Category("Mezní měřítka"), DisplayName("Měřítko pro zobrazení Pegas"), Description("Pegas se v mapě zobrazují když je měřítko větší (tzn. větší přiblížení) než zadané číslo")]
        public double PegasScaleThreshold
        {
            get;
            set;
        }

        /// <summary>
        /// The zoom scale used for a detailed view, read as a denominator like the thresholds. The
        /// default is 5000.
        /// </summary>
        [Category("Mezní měřítka"), DisplayName("Měřítko mapy pro výřez"), Description("Měřítko mapy pro provedení detailního výřezu")]
        public long DefaultZoomScale
        {
            get;
            set;
        }

        /// <summary>
        /// Per its Description, this draws circles at five fixed distances around the incident on
        /// the overview map. It defaults to true.
        /// </summary>
        [Category("Zobrazit"), DisplayName("Proximity kružnice"), Description("Zobrazení proximity kružnic v přehledové mapě ve vzdálenosti 10000,5000,1000,500,100 metrů od události.")]
        public bool IsShowProximityCircleOverviewMap
        {
            get;
            set;
        }

        #endregion // [Mezni meritka]

        #region [SAP]

        /// <summary>
        /// Path to the NIS SapService/getSap service, empty by default.
        /// </summary>
        [Category("SAP"), DisplayName("NIS SapService/getSap"), Description("Cesta ke službě NIS SapService/getSap")]
        public string SAPServicePath
        {
            get;
            set;
        }

        [Category("SAP"), DisplayName("Jméno"), Description("Přihlašovací jméno pro přihlášení k odběru dat o SaP")]
        public string SAPName
        {
            get;
            set;
        }

        /// <summary>
        /// The SaP login password, held as a plain string property and set to an empty string by
        /// SetDefaultValues.
        /// </summary>
        [Category("SAP"), DisplayName("Heslo"), Description("Heslo pro přihlášení ke službě odběru dat o SaP")]
        public string SAPPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Refresh interval in seconds. This class sets no lower bound, so zero or negative values
        /// are stored as given.
        /// </summary>
        [Category("SAP"), DisplayName("Refresh"), Description("Interval obnovy polohy SaP [s]")]
        public int SAPTimer
        {
            get;
            set;
        }

        /// <summary>
        /// Load timeout in milliseconds, not seconds like SAPTimer.
        /// </summary>
        [Category("SAP"), DisplayName("Timeout"), Description("Interval pro načítání stavu SaP ze služby (default 3000) [ms]")]
        public int SAPTimeout
        {
            get;
            set;
        }

        [Category("SAP"), DisplayName("Notifikace"), Description("Způsob notifikace chyby při načítání SaP")]
        public GisCore.PluginInterfaces.NotificationTargetEnum NotificationSaP
        {
            get;
            set;
        }

        /// <summary>
        /// SetDefaultValues never assigns this, so a reset leaves the label setting as it was.
        /// </summary>
        [Category("SAP"), DisplayName("Zobrazit volací znak"), Description("Zobrazovat popisek symbolu obsahující volací znak")]
        public bool ShowSapLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The Description promises that an empty value falls back to SAPName. That fallback is not
        /// done in this class, which only stores the string.
        /// </summary>
        [Category("SAP"), DisplayName("Zkratka složky"), Description("Zkratka složky, např. HKHK pro hasiči Kraj Hradec Kralove. Když není vyplněno vezme se hodnota vlastnost 'Jméno'")]
        public string SAPRegionId
        {
            get;
            set;
        }

        #endregion // [SAP]

        #region [Sireny]

        /// <summary>
        /// Name of the layer attribute holding the siren address. The default is majitel.
        /// </summary>
        [Category("Vrstva sirén (mapserver)"), DisplayName("Atribut s adresou sirén"), Description("")]
        public string AttributeAddressSirensLayer
        {
            get;
            set;
        }

        [Category("Vrstva sirén (mapserver)"), DisplayName("Atribut s typem sirén"), Description("")]
        public string AttributeTypeSirensLayer
        {
            get;
            set;
        }

        [Category("Vrstva sirén (mapserver)"), DisplayName("Feature layer sirén"), Description("URL služby s vrstvou obsahující sirény")]
        public string SireneUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Per the Description, sirens appear when the map is more zoomed in than this number.
        /// SetDefaultValues sets it to 200000.
        /// </summary>
        [Category("Vrstva sirén (mapserver)"), DisplayName("Mezní měřítko pro zobrazení sirén"), Description("Sirény se v mapě zobrazují když je měřítko větší (tzn. větší přiblížení) než zadané číslo")]
        public int MaxSireneScale
        {
            get;
            set;
        }

        [Category("Vrstva sirén (mapserver)"), DisplayName("MapTip pro sirény"), Description("MapTip, který se zobrazí nad sirénou v mapě")]
        public string SireneMapTip
        {
            get;
            set;
        }

        #endregion // [Sireny]

        #region [Volajici]

        /// <summary>
        /// MS SQL connection string for O2 caller-sector lookup. Together with the table, geometry
        /// and id names below, it defaults to empty.
        /// </summary>
        [Category("Volající"), DisplayName("Připojovací řetězec"), Description("Připojovací řetězec pro MS SQL databázi pro identifikaci volajícího se sítě O2")]
        public string ConnectionStringO2CallerSector
        {
            get;
            set;
        }

        [Category("Volající"), DisplayName("Tabulky"), Description("Název tabulky v MS SQL databázi pro identifikaci volajícího se sítě O2")]
        public string TableNameO2CallerSector
        {
            get;
            set;
        }

        [Category("Volající"), DisplayName("Geometrie"), Description("Název sloupce s geometrií v MS SQL databázi pro identifikaci volajícího se sítě O2")]
        public string GeometryAttributeNameO2CallerSector
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the id column used in the O2 caller lookup, despite the "table" wording in the
        /// Description.
        /// </summary>
        [Category("Volající"), DisplayName("Id"), Description("Název tabulky s id v MS SQL databázi pro identifikaci volajícího se sítě O2")]
        public string IdAttributeNameO2CallerSector
        {
            get;
            set;
        }

        #endregion // [Volajici]


        #region [properties IntegracePortalu]

        /// <summary>
        /// Backing field for the proximity-circle button toggle. SetDefaultValues sets it to true.
        /// </summary>
        bool _enabledShowProximityCheckBox;
        [Category("Ostatní"), DisplayName("Kružnice kolem události")]
        [Description("Zobrazí tlačítko pro kružnici kolem události")]
        public bool EnabledShowProximityCheckBox
        {
            get { return _enabledShowProximityCheckBox; }
            set
            {
                _enabledShowProximityCheckBox = value;
                PropertyChanged.Raise(() => EnabledShowProximityCheckBox);
            }
        }


        bool _enabledRalriroSearchHelperRibbonButton;
        [Category("Ostatní"), DisplayName("Vyhledávací helper")]
        [Description("Zobrazí tlačítko pro vyhledávací helper")]
        public bool EnabledRalriroSearchHelperRibbonButton
        {
            get { return _enabledRalriroSearchHelperRibbonButton; }
            set
            {
                _enabledRalriroSearchHelperRibbonButton = value;
                PropertyChanged.Raise(() => EnabledRalriroSearchHelperRibbonButton);
            }
        }

        /// <summary>
        /// Needed for PPL display according to its Description. As an auto-property it changes
        /// without notification.
        /// </summary>
        [Category("Ostatní"), DisplayName("Url nisizs uzemi"), Description("URL mapové služby území - potřebné pro zobrazení PPL (poskytuje  - CGIS)")]
        public string NisizsUzemiServiceUrl
        {
            get;
            set;
        }



        bool _enabledRoutesToIncident;
        [Category("Ostatní"), DisplayName("Automaticky trasy k události"), Description("Povoluje funkci automatického výpočtu tras od přiřazené techniky k vybrané události.")]
        public bool EnabledRoutesToIncident
        {
            get { return _enabledRoutesToIncident; }
            set
            {
                _enabledRoutesToIncident = value;
                PropertyChanged.Raise(() => EnabledRoutesToIncident);
            }
        }


        /// <summary>
        /// Interval for the automatic route recalculation. SetDefaultValues sets it to 60, and it
        /// is stored even while EnabledRoutesToIncident is false.
        /// </summary>
        [Category("Ostatní"), DisplayName("Čas automatického výpočtu trasy k události"), Description("Čas automatického výpočtu trasy k události")]
        public int TimeRoutesToIncident
        {
            get;
            set;
        }

        /// <summary>
        /// Switches the application to ZZS icons, per the Description. It notifies on set, so bound
        /// UI can react at run time.
        /// </summary>
        bool _isZzs;
        [Category("Ostatní"), DisplayName("ZZS Aplikace"), Description("Aplikace použije ikony pro ZZS")]
        public bool IsZZS
        {
            get { return _isZzs; }
            set
            {
                _isZzs = value;
                PropertyChanged.Raise(() => IsZZS);
            }
        }

        /// <summary>
        /// Per the Description, this switches the label text from "Případ" to "Událost" for ZZS
        /// only. This class does not tie it to IsZZS.
        /// </summary>
        bool _isZZSUdalostText;
        [Category("Ostatní"), DisplayName("ZZA Aplikace - Událost"), Description("Aplikace použije texty 'Událost' místo 'Případ' jen pro ZZS")]        
        public bool IsZZSUdalostText
        {
            get { return _isZZSUdalostText; }
            set
            {
                _isZZSUdalostText = value;
                PropertyChanged.Raise(() => IsZZSUdalostText);
            }
        }

        bool _enabledMoveVehicle;

        /// <summary>
        /// Per the Description, vehicle moving is meant only for simulation and ZZS. It defaults to
        /// false.
        /// </summary>
        [Category("Povolit"), DisplayName("Přesun vozidla"), Description("Jen pro simulaci a ZZS")]
        public bool EnabledMoveVehicle
        {
            get { return _enabledMoveVehicle; }
            set
            {
                _enabledMoveVehicle = value;
                PropertyChanged.Raise(() => EnabledMoveVehicle);
            }
        }

        /// <summary>
        /// Not assigned by SetDefaultValues, so it keeps the bool default of false after
        /// construction.
        /// </summary>
        [Category("Ostatní"), DisplayName("Zjednodušený symbol pro 3D"), Description("Ve 3D scéně bude používat zjednodušené symboly pro události a techniku")]
        public bool IsSimpleSymbolFor3D
        {
            get;
            set;
        }


        /// <summary>
        /// Toggles the ribbon group of zoom buttons. SetDefaultValues sets it to true.
        /// </summary>
        bool _isShowZoomRibbonGroup;
        [Category("Zobrazit"), DisplayName("Zobrazit ovládání výřezu"), Description("Zapne/vypne skupinu tlačítek pro ovládání výřezu v mapě")]
        public bool IsShowZoomRibbonGroup
        {
            get { return _isShowZoomRibbonGroup; }
            set
            {
                _isShowZoomRibbonGroup = value;
                PropertyChanged.Raise(() => IsShowZoomRibbonGroup);
            }
        }

        /// <summary>
        /// Each ShowDynamicLayer* property below follows the same pattern: a backing field, a
        /// setter that stores the value, and a Raise call naming the property.
        /// </summary>
        bool _showDynamicLayerJpo;
        [Category("Zobrazení dynamických vrstev"), DisplayName("JPO"), Description("Zapne/vypne zobrazení dynamické vrstvy JPO")]
        public bool ShowDynamicLayerJpo
        {
            get { return _showDynamicLayerJpo; }
            set
            {
                _showDynamicLayerJpo = value;
                PropertyChanged.Raise(() => ShowDynamicLayerJpo);
            }
        }

        bool _showDynamicLayerZpv;
        [Category("Zobrazení dynamických vrstev"), DisplayName("ZPV"), Description("Zapne/vypne zobrazení dynamické vrstvy ZPV")]
        public bool ShowDynamicLayerZpv
        {
            get { return _showDynamicLayerZpv; }
            set
            {
                _showDynamicLayerZpv = value;
                PropertyChanged.Raise(() => ShowDynamicLayerZpv);
            }
        }

        bool _showDynamicLayerSiren;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Sirény"), Description("Zapne/vypne zobrazení dynamické vrstvy sirén")]
        public bool ShowDynamicLayerSiren
        {
            get { return _showDynamicLayerSiren; }
            set
            {
                _showDynamicLayerSiren = value;
                PropertyChanged.Raise(() => ShowDynamicLayerSiren);
            }
        }

        bool _showDynamicLayerPegas;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Pegas"), Description("Zapne/vypne zobrazení dynamické vrstvy Pegas")]
        public bool ShowDynamicLayerPegas
        {
            get { return _showDynamicLayerPegas; }
            set
            {
                _showDynamicLayerPegas = value;
                PropertyChanged.Raise(() => ShowDynamicLayerPegas);
            }
        }

        bool _showDynamicLayerTmi;
        [Category("Zobrazení dynamických vrstev"), DisplayName("TMI"), Description("Zapne/vypne zobrazení dynamické vrstvy TMI")]
        public bool ShowDynamicLayerTmi
        {
            get { return _showDynamicLayerTmi; }
            set
            {
                _showDynamicLayerTmi = value;
                PropertyChanged.Raise(() => ShowDynamicLayerTmi);
            }
        }


        bool _showDynamicLayerCamp;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Tábory"), Description("Zapne/vypne zobrazení dynamické vrstvy tábory")]
        public bool ShowDynamicLayerCamp
        {
            get { return _showDynamicLayerCamp; }
            set
            {
                _showDynamicLayerCamp = value;
                PropertyChanged.Raise(() => ShowDynamicLayerCamp);
            }
        }

        bool _showDynamicLayerOtherVehicle;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Jiná technika"), Description("Zapne/vypne zobrazení dynamické vrstvy jiná technika")]
        public bool ShowDynamicLayerOtherVehicle
        {
            get { return _showDynamicLayerOtherVehicle; }
            set
            {
                _showDynamicLayerOtherVehicle = value;
                PropertyChanged.Raise(() => ShowDynamicLayerOtherVehicle);
            }
        }

        bool _showDynamicLayerCasBoat;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Plavidla CAS"), Description("Zapne/vypne zobrazení dynamické vrstvy plavidla CAS")]
        public bool ShowDynamicLayerCasBoat
        {
            get { return _showDynamicLayerCasBoat; }
            set
            {
                _showDynamicLayerCasBoat = value;
                PropertyChanged.Raise(() => ShowDynamicLayerCasBoat);
            }
        }

        bool _showDynamicLayerSap;
        [Category("Zobrazení dynamických vrstev"), DisplayName("SaP"), Description("Zapne/vypne zobrazení dynamické vrstvy SaP")]
        public bool ShowDynamicLayerSap
        {
            get { return _showDynamicLayerSap; }
            set
            {
                _showDynamicLayerSap = value;
                PropertyChanged.Raise(() => ShowDynamicLayerSap);
            }
        }

        bool _showDynamicLayerIncident;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Událost"), Description("Zapne/vypne zobrazení dynamické vrstvy událostí")]
        public bool ShowDynamicLayerIncident
        {
            get { return _showDynamicLayerIncident; }
            set
            {
                _showDynamicLayerIncident = value;
                PropertyChanged.Raise(() => ShowDynamicLayerIncident);
            }
        }

        bool _showDynamicLayerIkisObject;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Ikis objekty"), Description("Zapne/vypne zobrazení dynamické vrstvy ikis objekty")]
        public bool ShowDynamicLayerIkisObject
        {
            get { return _showDynamicLayerIkisObject; }
            set
            {
                _showDynamicLayerIkisObject = value;
                PropertyChanged.Raise(() => ShowDynamicLayerIkisObject);
            }
        }

        /// <summary>
        /// The AED, first responder and mountain service toggles are not assigned in
        /// SetDefaultValues, so they stay false after construction.
        /// </summary>
        bool _showDynamicLayerAed;
        [Category("Zobrazení dynamických vrstev"), DisplayName("AED"), Description("Zapne/vypne zobrazení dynamické vrstvy AED (jen pro ZZS)")]
        public bool ShowDynamicLayerAed
        {
            get { return _showDynamicLayerAed; }
            set
            {
                _showDynamicLayerAed = value;
                PropertyChanged.Raise(() => ShowDynamicLayerAed);
            }
        }

        bool _showDynamicLayerFr;
        [Category("Zobrazení dynamických vrstev"), DisplayName("First responder"), Description("Zapne/vypne zobrazení dynamické vrstvy first responder (jen pro ZZS)")]
        public bool ShowDynamicLayerFr
        {
            get { return _showDynamicLayerFr; }
            set
            {
                _showDynamicLayerFr = value;
                PropertyChanged.Raise(() => ShowDynamicLayerFr);
            }
        }

        bool _showDynamicLayerMr;
        [Category("Zobrazení dynamických vrstev"), DisplayName("Horská služba"), Description("Zapne/vypne zobrazení dynamické vrstvy horská služba (jen pro ZZS)")]
        public bool ShowDynamicLayerMr
        {
            get { return _showDynamicLayerMr; }
            set
            {
                _showDynamicLayerMr = value;
                PropertyChanged.Raise(() => ShowDynamicLayerMr);
            }
        }

        /// <summary>
        /// Unlike the other layer toggles, this is an auto-property, so showing or hiding the Stel
        /// layer raises no event.
        /// </summary>
        [Category("Zobrazení dynamických vrstev"), DisplayName("Uzavírky - úseky"), Description("Zapne/vypne zobrazení dynamické vrstvy úseků uzavírek")]
        public bool ShowDynamicLayerStel
        {
            get;
            set;
        }

        /// <summary>
        /// Clustering applies only to the JPO layer according to the Description, and it defaults
        /// to on.
        /// </summary>
        [Category("Shlukovaní"), DisplayName("JPO shlukovaní"), Description("Zapne/vypne shlukovaní pro vrstvu JPO")]
        public bool FireUnitClustering
        {
            get;
            set;
        }

        /// <summary>
        /// A WPF System.Windows.Media.Color, defaulting to opaque in SetDefaultValues.
        /// </summary>
        [Category("Uzávěry - linie"), DisplayName("Barva trasy")]
        public Color StelRouteColor
        {
            get;
            set;
        }
        [Category("Uzávěry - linie"), DisplayName("Šířka trasy")]
        public double StelRouteWidth
        {
            get;
            set;
        }

        [Category("Uzávěry - linie"), DisplayName("Styl trasy")]
        public LineType StelRouteStyle
        {
            get;
            set;
        }

        #endregion // [properties IntegracePortalu]

        #region [Route]

        /// <summary>
        /// Nullable, so three states can be stored: true, false and null. SetDefaultValues chooses
        /// false, and any consumer has to handle null.
        /// </summary>
        [Category("Popisky u symbolu"), DisplayName("Vozidla")]
        [Description("Zobrazi popisek u symbolu techniky")]
        public bool? EnableVehicleLabel
        {
            get;
            set;
        }
        #endregion // [Route]

        #region [Usefull tables]

        /// <summary>
        /// Browsable false hides these table names from the property grid, so only code can change
        /// them. The constructor assigns them once.
        /// </summary>
        [BrowsableAttribute(false)]
        public string IkisOPtsTableName { get; set; }
        [BrowsableAttribute(false)]
        public string FireUnitsTableName { get; set; }
        [BrowsableAttribute(false)]
        public string ZpvTableName { get; set; }
        [BrowsableAttribute(false)]
        public string VoxTableName { get; set; }
        [BrowsableAttribute(false)]
        public string PegasTableName { get; set; }
        [BrowsableAttribute(false)]
        public string TermActTableName { get; set; }
        [BrowsableAttribute(false)]
        public string DojezdTableName { get; set; }
        [BrowsableAttribute(false)]
        public string IncidentTableName { get; set; }
        [BrowsableAttribute(false)]
        public string PplTableName { get; set; }
        #endregion //[Usefull tables]

        #region [ArcGIS widgets]

        /// <summary>
        /// Toggles the dynamic-layer tree. SetDefaultValues sets it to true.
        /// </summary>
        bool _dynamicLayersExpanderVisible;
        [Category("Zobrazit"), DisplayName("Zobrazit strom dynamických vrstev"), Description("Zapne/vypne ovládací strom dynamických vrstev")]
        public bool DynamicLayersExpanderVisible
        {
            get { return _dynamicLayersExpanderVisible; }
            set
            {
                _dynamicLayersExpanderVisible = value;
                PropertyChanged.Raise(() => DynamicLayersExpanderVisible);
            }
        }
        #endregion //[ArcGIS widgets]

        #region [Pomocne props]

        /// <summary>
        /// Distance in metres, stored as a double. SetDefaultValues sets it to 50.
        /// </summary>
        [DisplayName("Vzdálenost mezi událostí a objekty"), Category("Ostatní"), Description("Vzdálenost mezi událostí a objekty pro vyhodnocení okolí. [m]")]
        public double DistanceIncidentToObjects { get; set; }
        /// <summary>
        /// URL of a feature service for road sections linked to closures. It defaults to empty.
        /// </summary>
        [DisplayName("Uzavírky úseky (URL)"), Category("Ostatní"), Description("URL feature služby, která poskytuje silniční úseky s vazbou na uzavírky")]
        public string StelRoadLayerUrl { get; set; }


        #endregion //[Pomocne props]


        #region [Other variables]

        /// <summary>
        /// Per the Description, this is used only by IzsAdmin and IzsMapViewer and ignored by the
        /// dispatcher application.
        /// </summary>
        [Category("IZSAdmin a MapViewer"), DisplayName("Endpoint událostí"), Description("Služba z níž se načítají polohy a stavu událostí. Smysl má jen pro IzsAdmin a IzsMapViewer, ve Spojaři je ignorováno.")]
        public string IncidenEndPoint
        {
            get;
            set;
        }
        [Category("IZSAdmin a MapViewer"), DisplayName("Refresh"), Description("Interval pro refresh polohy a stavu události [s]")]
        public int IncidentRefreshTime
        {
            get;
            set;
        }

        /// <summary>
        /// Free-text where condition, stored unchanged. See the default in SetDefaultValues.
        /// </summary>
        [Category("IZSAdmin a MapViewer"), DisplayName("Where podmínka události"), Description("Omezující (where) podmínka události")]
        public string IncidentWhere
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to false, so incidents are not shown in IZS Admin and MapViewer unless this is
        /// turned on.
        /// </summary>
        [Category("IZSAdmin a MapViewer"), DisplayName("Zobrazit události"), Description("Zobrazuje události z databáze IS OŘ v aplikaci IZS Admin a MapViewer (jen jednoduchým symbolem)")]
        public bool ShowIncidents
        {
            get;
            set;
        }

        /// <summary>
        /// Per its Description, the expected format is id,name pairs separated by semicolons. This
        /// class does not parse the string, and SetDefaultValues never sets it, so it stays null
        /// until assigned.
        /// </summary>
        [Category("GisVehicleProvider"), DisplayName("GisVehicleProvider"), Description("GisVehicleProvider - např. 1,DP hl.m.Prahy;15,DP města Plzně;22,SÚS Vysočina;")]
        public string GisVehicleProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable ID of the CAS boat provider. SetDefaultValues sets 900.
        /// </summary>
        [Category("Ostatní"), DisplayName("ID plavidel CAS"), Description("ID plavidel ze systemu CAS")]
        public long? CasBoatProviderId
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for the place-name helper checkbox toggle. SetDefaultValues sets it to
        /// false.
        /// </summary>
        bool _enableShowFeatureCheckBox;
        [Category("Zobrazit"), DisplayName("Checkbox - místopisný helper"), Description("Zobrazovat checkbox pro místopisný helper")]
        public bool EnableShowFeatureCheckBox
        {
            get { return _enableShowFeatureCheckBox; }
            set
            {
                _enableShowFeatureCheckBox = value;
                PropertyChanged.Raise(() => EnableShowFeatureCheckBox);
            }
        }
        #endregion // [Other variables]

        /// <summary>
        /// Connection kinds stored in ActiveConnection. Several names share the value 0, so .NET
        /// formatting of 0 may produce any of Database, Oracle or HZS. Code should compare values,
        /// not names.
        /// </summary>
        public enum ConnectionType
        {
            Database = 0,
            /// <summary>
            /// None is deliberately non-zero. A zero or unset ConnectionType therefore means
            /// Database, not "no connection".
            /// </summary>
            None = 1,
            // The database connection under the names its readers use: the Oracle IS OR / IKIS of the HZS.
            Oracle = Database,
            HZS = Database,
        }
    }
}

/*
 * Holds the plugin's editable settings, described for a property grid through DisplayName,
 * Category, Description and Browsable attributes. The last constructed instance is exposed through
 * StaticInstance. The constructor applies SetDefaultValues before publishing itself. Only
 * IsEnabled, IsSecondaryMap, IsOnlyActiveDanger and IsOnlyDanger raise PropertyChanged; the
 * remaining properties are plain auto-properties whose changes notify no one.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.MeteoAlarmPlugin;

public class MeteoAlarmPluginProperties : CommonProperties, INotifyPropertyChanged
{
    /// <summary>
    /// Overwritten by every constructor call, so it holds whichever instance was created last.
    /// </summary>
    public static MeteoAlarmPluginProperties StaticInstance { get; private set; }

    private bool _isSecondaryMap;
    private bool _isOnlyDanger;
    private bool _isEnabled;
    /// <summary>
    /// Backing field for IsOnlyActiveDanger.
    /// </summary>
    private bool _isOnlyActibeDanger;

    public MeteoAlarmPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
    {
        // The base constructor has already run by this point, so ServiceProvider and the logger
        // are available to the defaults.
        SetDefaultValues();

        StaticInstance = this;
    }

    /// <summary>
    /// Declared as an override so the base class's notifications go through this same event.
    /// </summary>
    public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Resolves the plugin from the container; this returns null if MeteoAlarmPlugin is not
    /// registered.
    /// </summary>
    public override IPluginInfo GetPluginInfo()
    {
        return ServiceProvider.GetService<MeteoAlarmPlugin>();
    }

    /// <summary>
    /// No custom settings control is supplied.
    /// </summary>
    public override UserControl GetControl()
    {
        return null;
    }

    /// <summary>
    /// IsSecondaryMap, IsOnlyDanger, IsOnlyActiveDanger, AttributeOrpIDAlias and IdentifyTolerance
    /// are not reset here and keep their current values. IsEnabled is the only one set through a
    /// notifying setter.
    /// </summary>
    public override void SetDefaultValues()
    {
        ConnectionString = "";
        RefreshTime = 2;
        Url = "http://203.0.113.10:6080/arcgis/rest/services/nisizs_uzemi/MapServer";
        LayerID = 14;
        AttributeOrpID = "objectid";
        QueryThrottleTime = 500;
        ShowGeometry = false;
        IsEnabled = false;
        // ConvertFromString returns object, so each result is cast to the WPF Color type.
        NormalLevelColor = (Color)ColorConverter.ConvertFromString("#6BFF6B");
        LowLevelColor = (Color)ColorConverter.ConvertFromString("#FFFF00");
        HighLevelColor = (Color)ColorConverter.ConvertFromString("#FF9B4F");
        ExtremeLevelColor = (Color)ColorConverter.ConvertFromString("#FF0000");
        LayerVisible = false;
        UseJistota = false;
    }


    [DisplayName("Použít jistotu")]
    [Category("Základní")]
    [Description("Požije jistotu pro výpočet úrovně")]
    public bool UseJistota { get; set; }

    [DisplayName("Připojovací řetězec")]
    [Category("Integrace")]
    [Description("Připojovací řetězec pro oracle databázi IS OŘ")]
    public string ConnectionString { get; set; }

    [DisplayName("Refresh time")]
    [Category("Základní")]
    [Description("Automatická obnova informací o výstrahách [min]")]
    public int RefreshTime { get; set; }


    [DisplayName("Url mapserveru s vrstvou ORP (CGIS)")]
    [Category("Základní")]
    [Description("Pro CGIS použijte službu nisizs_uzemi (MapServer)")]
    public string Url { get; set; }

    [DisplayName("ID vrstvy s ORP")]
    [Category("Základní")]
    [Description("Služba nisizs_uzemi obsahuje vrstvu ORP pod hodnotou ID=14")]
    public int? LayerID { get; set; }

    [DisplayName("Attribut ID ORP")]
    [Category("Základní")]
    [Description("Attribut obsahující ID ORP dle RUIAN, pro vrstvu ORP služby nisizs_uzemi použijte objectid")]
    public string AttributeOrpID { get; set; }


    [DisplayName("Alias pro attribut ID ORP")]
    [Category("Základní")]
    [Description("Alias attributu obsahující ID ORP dle RUIAN. Pokud není nechejte prázdné")]
    public string AttributeOrpIDAlias { get; set; }

    /// <summary>
    /// A null alias falls back to AttributeOrpID, but an empty-string alias is returned as it is;
    /// alias null with AttributeOrpID "objectid" gives "objectid".
    /// </summary>
    public string GetAttributeOrpIDAlias()
    {
        return AttributeOrpIDAlias ?? AttributeOrpID;
    }

    [DisplayName("Prodleva po změně pozice")]
    [Category("Základní")]
    [Description("Záměrná časová prodleva před vyhodnocením informace o území [ms]. Vyšší hodnota zmenšuje zatížení systému (min je 250ms)")]
    public int QueryThrottleTime { get; set; }


    /// <summary>
    /// Hidden from the property grid and never set by SetDefaultValues, so it stays 0 unless set
    /// elsewhere.
    /// </summary>
    [Browsable(false)]
    public int IdentifyTolerance { get; set; }


    [DisplayName("Zobrazovat hranice ORP")]
    [Category("Základní")]
    [Description("Zvýrazní hranice vybraného ORP")]
    public bool ShowGeometry { get; set; }


    [DisplayName("Povoleno zobrazení výstrah")]
    [Category("Základní")]
    [Description("Určuje zda jsou výstrahy ČHMU povolené, pokud nejsou povolené vrstva se vůbec nevytvoří, celá funkčnost je skrytá")]
    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            PropertyChanged.Raise(() => IsEnabled);
        }
    }

    [DisplayName("Do sekundární mapy")]
    [Category("Výchozí nastavení")]
    [Description("Určuje zda jsou ve výchozím stavu zobrazené výstrahy ČHMU v sekundární mapě (což je výhodné i z hlediska menšího zatížení systému)")]
    public bool IsSecondaryMap
    {
        get => _isSecondaryMap;
        set
        {
            _isSecondaryMap = value;
            PropertyChanged.Raise(() => IsSecondaryMap);
        }
    }

    [DisplayName("Zobrazovat pouze platné")]
    [Category("Výchozí nastavení")]
    [Description("Určuje zda je ve výchozím stavu zapnuto zobrazení všech výstrah nebo jen těch platných v daném čase")]
    public bool IsOnlyActiveDanger
    {
        get => _isOnlyActibeDanger;
        set
        {
            _isOnlyActibeDanger = value;
            PropertyChanged.Raise(() => IsOnlyActiveDanger);
        }
    }

    [DisplayName("Pouze nebezpečí")]
    [Category("Výchozí nastavení")]
    [Description("Určuje zda jsou ve výchozím stavu zobrazení pouze nebezpečné výstrahy ČHMU (nebudou zobrazeny 'zelené' oblasti)")]
    public bool IsOnlyDanger
    {
        get => _isOnlyDanger;
        set
        {
            _isOnlyDanger = value;
            PropertyChanged.Raise(() => IsOnlyDanger);
        }
    }

    [DisplayName("Normal Level")]
    [Category("Barvy")]
    [Description("výchozí stav - zelená")]
    public Color NormalLevelColor { get; set; }

    [DisplayName("Low Level")]
    [Category("Barvy")]
    [Description("výchozí stav - žlutá")]
    public Color LowLevelColor { get; set; }

    [DisplayName("High Level")]
    [Category("Barvy")]
    [Description("výchozí stav - oranžová")]
    public Color HighLevelColor { get; set; }

    [DisplayName("Extreme Level")]
    [Category("Barvy")]
    [Description("výchozí stav - červená")]
    public Color ExtremeLevelColor { get; set; }

    [DisplayName("Zapnout vrstvu")]
    [Category("Výchozí nastavení")]
    [Description("Určuje zda je ve výchozím stavu zapnuta vrstva")]
    public bool LayerVisible { get; set; }
}

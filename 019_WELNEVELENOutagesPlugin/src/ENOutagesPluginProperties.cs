/*
 * Holds the plugin's editable settings: API and map-service addresses, credentials, a refresh
 * interval, enable and active flags, and a min/max scale pair for each territorial level from kraj
 * down to individual address points. The DisplayName, Category and Description attributes give
 * each setting a Czech label, group and help text for property editors. The constructor fills
 * every setting with defaults. Among these properties only EnabledPlugin notifies listeners when
 * it changes. GetPluginInfo hands back the plugin instance resolved from the service provider.
 */
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.ENOutagesPlugin
{
    /// <summary>
    /// Gets its logger and ServiceProvider from CommonProperties, and implements
    /// INotifyPropertyChanged through the event override at the bottom.
    /// </summary>
    public class ENOutagesPluginProperties : CommonProperties, INotifyPropertyChanged
    {

        [DisplayName("API")]
        [Category("Pokročilé")]
        [Description("URL adresa pro přístup k API")]
        public string BaseUrl { get; set; }

        [DisplayName("Část obce - max. měřítko")]
        [Category("Měřítka")]
        [Description("Maximální měřítko, při kterém se zobrazují data za část obce")]
        public int CastObceMaxScale { get; set; }

        [DisplayName("Část obce - min. měřítko")]
        [Category("Měřítka")]
        [Description("Minimální měřítko, při kterém se zobrazují data za část obce")]
        public int CastObceMinScale { get; set; }

        [DisplayName("Adresní místo - max. měřítko")]
        [Category("Měřítka")]
        [Description("Maximální měřítko, při kterém se zobrazují adresní místa s výpadkem")]
        public int DetailMaxScale { get; set; }

        [DisplayName("Adresní místo - min. měřítko")]
        [Category("Měřítka")]
        [Description("Minimální měřítko, při kterém se zobrazují adresní místa s výpadkem")]
        public int DetailMinScale { get; set; }

        /// <summary>
        /// A backing field is needed here, unlike the auto-properties, so the setter can raise a
        /// change notification.
        /// </summary>
        bool _enabledPlugin = false;
        [DisplayName("Povolit plugin EnOutages")]
        [Category("Základní")]
        [Description("Povolit či zakázat zobrazování pluginu výpadků")]
        public bool EnabledPlugin {
            get { return _enabledPlugin; }
            set { 
                _enabledPlugin = value;
                // The event is raised on every assignment, even when the value is unchanged,
                // because the setter does no equality check.
                PropertyChanged.Raise(() => EnabledPlugin);
            }
        }

        [DisplayName("Aktivní po startu")]
        [Category("Základní")]
        [Description("Vrstva bude automaticky zobrazena po startu aplikace nebo načtení konfigurace.")]
        public bool Active { get; set; }

        [DisplayName("Kraj - max. měřítko")]
        [Category("Měřítka")]
        [Description("Maximální měřítko, při kterém se zobrazují data za kraj")]
        public int KrajMaxScale { get; set; }

        [DisplayName("Kraj - min. měřítko")]
        [Category("Měřítka")]
        [Description("Minimální měřítko, při kterém se zobrazují data za kraj")]
        public int KrajMinScale { get; set; }

        [DisplayName("Obec - max. měřítko")]
        [Category("Měřítka")]
        [Description("Maximální měřítko, při kterém se zobrazují data za obec")]
        public int ObecMaxScale { get; set; }

        [DisplayName("Obec - min. měřítko")]
        [Category("Měřítka")]
        [Description("Minimální měřítko, při kterém se zobrazují data za obec")]
        public int ObecMinScale { get; set; }

        [DisplayName("Okres - max. měřítko")]
        [Category("Měřítka")]
        [Description("Maximální měřítko, při kterém se zobrazují data za okres")]
        public int OkresMaxScale { get; set; }

        [DisplayName("Okres - min. měřítko")]
        [Category("Měřítka")]
        [Description("Minimální měřítko, při kterém se zobrazují data za okres")]
        public int OkresMinScale { get; set; }

        [DisplayName("ORP - max. měřítko")]
        [Category("Měřítka")]
        [Description("Maximální měřítko, při kterém se zobrazují data za ORP")]
        public int OrpMaxScale { get; set; }

        [DisplayName("ORP - min. měřítko")]
        [Category("Měřítka")]
        [Description("Minimální měřítko, při kterém se zobrazují data za ORP")]
        public int OrpMinScale { get; set; }

        [DisplayName("Heslo")]
        [Category("Pokročilé")]
        [Description("Heslo pro přístup k datům")]
        public string Password { get; set; }

        [DisplayName("Obnovovací interval")]
        [Category("Základní")]
        [Description("Interval, v jakém se budou data obnovovat")]
        public int UpdateDataInterval { get; set; }

        [DisplayName("Přihlašovací jméno")]
        [Category("Pokročilé")]
        [Description("Přihlšovací jméno pro přístup k datům")]
        public string UserName { get; set; }

        [DisplayName("Služba pro územní členění")]
        [Category("Pokročilé")]
        [Description("URL adresa mapové služby územních celků")]
        public string ServiceUrl { get; set; }

        [DisplayName("Služba pro distributory")]
        [Category("Pokročilé")]
        [Description("URL adresa mapové služby pro zobrazení distributorů")]
        public string DistributorsLayerUrl { get; set; }

        public ENOutagesPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            // Running the defaults here means a freshly built instance never has empty URLs or
            // zero scales.
            SetDefaultValues();
        }

        public override System.Windows.Controls.UserControl GetControl()
        {
            // Returning null means this settings class supplies no custom control of its own.
            return null;
        }

        public override IPluginInfo GetPluginInfo()
        {
            // The plugin comes from the container, and the as-cast yields null if it is not
            // registered or resolves to another type.
            return ServiceProvider.GetService(typeof(ENOutagesPlugin)) as ENOutagesPlugin;
        }

        public override void SetDefaultValues()
        {
            // The scale pairs chain without gaps: each level's max equals the next level's min.
            // Kraj runs from 1:10,000,000 down to 1:1,690,000, where Okres starts, and so on down
            // to Detail, which starts at 19,000 and ends at 0.
            KrajMinScale = 10000000;
            KrajMaxScale = 1690000;
            OkresMinScale = 1690000;
            OkresMaxScale = 890000;
            OrpMinScale = 890000;
            OrpMaxScale = 474000;
            ObecMinScale = 474000;
            ObecMaxScale = 69000;
            CastObceMinScale = 69000;
            CastObceMaxScale = 19000;
            DetailMinScale = 19000;
            DetailMaxScale = 0;
            ServiceUrl = "https://gis.example/arcgis/rest/services/TM/uzemni_cleneni/MapServer";
            BaseUrl = "https://api.example/gateway/enoutages";
            UpdateDataInterval = 60;
            // This goes through the EnabledPlugin setter, so resetting defaults also raises
            // PropertyChanged for that flag.
            EnabledPlugin = false;
            UserName = "<user-name>";
            Password = "<password>";
            DistributorsLayerUrl = "https://gis.example/arcgis/rest/services/TM/obce_distributori/MapServer";
            Active = false;
        }

        /// <summary>
        /// This overrides the base event and is the one raised by the EnabledPlugin setter.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
    }
}

/*
 * Holds the plugin's configuration: layer URLs and attribute names used to identify parcels and
 * buildings, the name, password, reason and endpoint for the WSDP report service, and display
 * settings. Each setting carries Czech DisplayName, Category and Description attributes. The
 * constructor fills defaults through SetDefaultValues. Most setters store the value and then raise
 * PropertyChanged through PropertyChangedExtensions.Raise, with a lambda naming the property.
 * GetPluginInfo links these settings to the WSDPPlugin resolved from the injected service
 * provider, and GetControl supplies no control.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.WSDPPlugin
{
    public class WSDPPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        /// <summary>
        /// Overrides the base event so that each setter can pass this class's own handler to
        /// PropertyChangedExtensions.Raise.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// SetDefaultValues runs here, so every string setting starts as empty text, or the
        /// endpoint default, rather than null.
        /// </summary>
        public WSDPPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            SetDefaultValues();
        }

        #region [Define User controls]
        /// <summary>
        /// Returns null; this class builds no control of its own.
        /// </summary>
        public override UserControl GetControl()
        {
            return null;
        }
        public override IPluginInfo GetPluginInfo()
        {
            // The generic GetService returns null when WSDPPlugin is not registered, so callers
            // get null rather than an exception.
            return ServiceProvider.GetService<WSDPPlugin>();
        }
        #endregion [Define User controls]

        /// <summary>
        /// Strings reset to empty text, not null. Per their Descriptions, the tolerance becomes 1
        /// pixel and GraphicsTimer 30 seconds. RENEnabled starts false. Each notifying setter
        /// called here also raises PropertyChanged, so calling this method later notifies
        /// subscribers once for each such property.
        /// </summary>
        public override void SetDefaultValues()
        {
            ParcelLayerUrl = string.Empty;
            IDParcely = string.Empty;
            BuildingLayerUrl = string.Empty;
            BuildingAttributeId = string.Empty;
            IdentifyTolerance = 1;
            RENName = string.Empty;
            RENPassword = string.Empty;
            RENReason = string.Empty;
            RENEnabled = false;
            GraphicsTimer = 30;
            ProxServerUrl = string.Empty;
            // SestavyEndPoint is the only string setting given a non-empty default.
            SestavyEndPoint = "https://katastr.cuzk.cz/ws/wsdp/2.9/sestavy";
        }

        #region [Base properties]
        private string _parcelLayerUrl;

        /// <summary>
        /// Parcel layer url
        /// </summary>
        [DisplayName("Vrstva parcel")]
        [Category("Vrstvy")]
        [Description("URL vrstvy parcel")]
        public string ParcelLayerUrl
        {
            get
            {
                return _parcelLayerUrl;
            }
            set
            {
                // No old and new values are compared, so every assignment raises PropertyChanged,
                // even one that stores the same value again.
                _parcelLayerUrl = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => ParcelLayerUrl);
            }
        }

        private string _buildingLayerUrl;

        /// <summary>
        /// Building layer url
        /// </summary>
        [DisplayName("Vrstva budov")]
        [Category("Vrstvy")]
        [Description("URL vrstvy budov")]
        public string BuildingLayerUrl
        {
            get
            {
                return _buildingLayerUrl;
            }
            set
            {
                _buildingLayerUrl = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => BuildingLayerUrl);
            }
        }

        private string _renName;

        /// <summary>
        /// Name
        /// </summary>
        [DisplayName("Uživatelské jméno")]
        [Category("WSDP")]
        [Description("Uživatelské jméno pro uživatele služby WSDP - vzdálený přístup do KN")]
        public string RENName
        {
            get
            {
                return _renName;
            }
            set
            {
                _renName = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => RENName);
            }
        }

        private string _renPassword;

        /// <summary>
        /// Password
        /// </summary>
        [DisplayName("Heslo")]
        [Category("WSDP")]
        [Description("Heslo pro uživatele služby WSDP - vzdálený přístup do KN")]
        public string RENPassword
        {
            get
            {
                return _renPassword;
            }
            set
            {
                _renPassword = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => RENPassword);
            }
        }

        private string _buildingAttributeId;

        /// <summary>
        /// Names the attribute on the building layer whose value identifies a building; it is empty
        /// by default.
        /// </summary>
        [DisplayName("Attribut Id budovy")]
        [Category("Vrstvy")]
        [Description("Název atributu určujícího id budovy")]
        public string BuildingAttributeId
        {
            get
            {
                return _buildingAttributeId;
            }
            set
            {
                _buildingAttributeId = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => BuildingAttributeId);
            }
        }

        /// <summary>
        /// Identify tolerance
        /// </summary>
        [DisplayName("Tolerance")]
        [Category("Vrstvy")]
        [Description("Identifikační tolerance v pixelech pro klik myši")]
        public int IdentifyTolerance { get; set; }

        private string _renReason;

        [DisplayName("Důvod")]
        [Category("WSDP")]
        [Description("Atribut \"číslo jednací\" pro generování sestavy. Vyplnit podle dohody s poskytovatelem služby")]
        public string RENReason
        {
            get
            {
                return _renReason;
            }
            set
            {
                _renReason = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => RENReason);
            }
        }

        private string _idParcely;

        /// <summary>
        /// Identificator
        /// </summary>
        [DisplayName("Attribut Id parcely")]
        [Category("Vrstvy")]
        [Description("Název atributu id parcely")]
        public string IDParcely
        {
            get
            {
                return _idParcely;
            }
            set
            {
                _idParcely = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => IDParcely);
            }
        }

        private string _sestavyEndPoint;

        /// <summary>
        /// Per its Description, this holds the WSDP service URL that SetDefaultValues fills with
        /// the report endpoint.
        /// </summary>
        [DisplayName("Url")]
        [Category("WSDP")]
        [Description("WSDP Url")]
        public string SestavyEndPoint
        {
            get
            {
                return _sestavyEndPoint;
            }
            set
            {
                _sestavyEndPoint = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => SestavyEndPoint);
            }
        }

        private bool _renEnabled;

        /// <summary>
        /// RENEnabled defaults to false, so per its Description the function stays hidden from the
        /// user interface until it is switched on.
        /// </summary>
        [DisplayName("Povolit informace z KN")]
        [Category("Základní")]
        [Description("Zobrazit funkci v uživatelském rozhraní")]
        public bool RENEnabled
        {
            get
            {
                return _renEnabled;
            }
            set
            {
                _renEnabled = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => RENEnabled);
            }
        }

        /// <summary>
        /// GraphicsTimer and ProxServerUrl, like IdentifyTolerance, are auto-properties; unlike the
        /// other settings, they raise no PropertyChanged when changed.
        /// </summary>
        [DisplayName("Doba zvýraznění")]
        [Category("Základní")]
        [Description("Čas, po kterém se zruší dočasná grafika zvýrazňující vybrané parcely/budovy v [s]")]
        public double GraphicsTimer { get; set; }

        /// <summary>
        /// The Description is empty, and SetDefaultValues resets this setting to empty text.
        /// </summary>
        [DisplayName("URL adresa proxy serveru")]
        [Category("Základní")]
        [Description("")]
        public string ProxServerUrl { get; set; }
        #endregion [Base properties]      
    }
}

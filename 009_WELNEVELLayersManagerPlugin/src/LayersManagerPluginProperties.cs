/*
 * Holds the persisted settings of the layers manager: the portal connection fields, the main and
 * overview map JSON as untyped objects, the local layer configuration, an opaque credentials
 * string and the configuration type. The constructor applies defaults through SetDefaultValues.
 * The plugin reads these values when CommonPropertiesUpdated fires and writes them back when
 * PrepareForSave fires.
 */
using Esri.ArcGISRuntime.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model;

namespace WELNEVEL.LayersManagerPlugin
{
    public class LayersManagerPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        #region fields
        private string _portalUrl;
        private string _portalUsername;
        private string _portalPassword;
        private string _portalItemId;
        private bool _integratedWindowsAuthentication;
        #endregion

        #region methods
        /// <summary>
        /// Defaults to JSON mode with an empty LocalMapConfig, so the JSON load path finds a
        /// non-null LocalMapConfig to read local layers from.
        /// </summary>
        public override void SetDefaultValues()
        {
            LocalMapConfig = new();
            ConfigurationType = ConfigurationType.Json;
        }

        public override UserControl GetControl()
        {
            return new LayersManagerPluginPropertiesControl();
        }
        #endregion

        #region properties
        /// <summary>
        /// Resolves the plugin instance from the same service provider that creates these
        /// properties.
        /// </summary>
        public override IPluginInfo GetPluginInfo()
        {
            return ServiceProvider.GetService<LayersManagerPlugin>();
        }

        /// <summary>
        /// Typed as object so it can hold the untyped JSON tree made by deserializing map JSON, and
        /// so it serializes back unchanged.
        /// </summary>
        public object MapConfig { get; set; }

        public object OverviewMapConfig { get; set; }

        /// <summary>
        /// Each portal setter raises PropertyChanged on every assignment, even when the value has
        /// not changed.
        /// </summary>
        public string PortalUrl
        {
            get
            {
                return _portalUrl;
            }

            set
            {
                _portalUrl = value;
                PropertyChanged.Raise(() => PortalUrl);
            }
        }

        public string PortalUsername
        {
            get
            {
                return _portalUsername;
            }

            set
            {
                _portalUsername = value;
                PropertyChanged.Raise(() => PortalUsername);
            }
        }

        public string PortalPassword
        {
            get
            {
                return _portalPassword;
            }

            set
            {
                _portalPassword = value;
                PropertyChanged.Raise(() => PortalPassword);
            }
        }

        public string PortalItemId
        {
            get
            {
                return _portalItemId;
            }

            set
            {
                _portalItemId = value;
                PropertyChanged.Raise(() => PortalItemId);
            }
        }
        
        public bool IntegratedWindowsAuthentication
        {
            get
            {
                return _integratedWindowsAuthentication;
            }

            set
            {
                _integratedWindowsAuthentication = value;
                PropertyChanged.Raise(() => IntegratedWindowsAuthentication);
            }
        }

        /// <summary>
        /// An opaque string produced by CredentialManager.PrepareForSave and passed back to its
        /// Load method.
        /// </summary>
        public string Credentials { get; set; }

        public MapUtils.LocalMapConfig LocalMapConfig { get; set; }

        /// <summary>
        /// Unlike the portal fields, this is a plain auto-property and does not raise
        /// PropertyChanged.
        /// </summary>
        [DisplayName("Use portal configuration")]
        public ConfigurationType ConfigurationType { get; set; }

        public bool IsOwnServer { get; set; }

        /// <summary>
        /// The event the portal setters raise through the Raise extension.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region constructor
        public LayersManagerPluginProperties(ILogger<CommonProperties> logger,
            IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            // Applying defaults here means a new instance starts in JSON mode even before any
            // saved values are loaded.
            SetDefaultValues();
        }
        #endregion
    }
}

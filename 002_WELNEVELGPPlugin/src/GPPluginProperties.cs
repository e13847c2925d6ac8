/*
 * Holds the plugin's settings: whether the geoprocessing tool is enabled, and the input and result
 * service URLs for the visibility and elevation tasks. The constructor applies SetDefaultValues,
 * which enables the tool and fills in all four URLs. GetControl supplies the settings editor, and
 * GetPluginInfo returns the GPPlugin resolved from the service provider. Only IsEnabledGPTask
 * raises PropertyChanged; the view model binds its toolbar button and menu item visibility to that
 * property.
 */
using System;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GPPlugin.Graphics;
using WELNEVEL.GPPlugin.Models;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

namespace WELNEVEL.GPPlugin
{
    public class GPPluginProperties : CommonProperties, System.ComponentModel.INotifyPropertyChanged
    {
        private bool _isEnabledGpTask;
        /// <summary>
        /// This class declares its own event override, and IsEnabledGPTask raises it.
        /// </summary>
        public override event PropertyChangedEventHandler? PropertyChanged;

        public GPPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            SetDefaultValues();
        }
        public override void SetDefaultValues()
        {
            IsEnabledGPTask = true;
            VisibilityInputUrl = "https://ags.cuzk.cz/arcgis2/rest/services/Visibility/GPServer/Visibility";
            VisibilityResultUrl = "https://ags.cuzk.cz/arcgis2/rest/services/Visibility/MapServer/jobs/";

            ElevationInputUrl = "https://ags.cuzk.cz/arcgis2/rest/services/Profile/GPServer/Profile";
            ElevationResultUrl = "https://ags.cuzk.cz/arcgis2/rest/services/Profile/MapServer/jobs/";

        }
        public override IPluginInfo? GetPluginInfo()
        {
            // Returns null when ServiceProvider is null or GPPlugin is not registered.
            return ServiceProvider?.GetService<GPPlugin>();
        }
        public override UserControl GetControl()
        {
            return new GPTaskPropertiesControl();
        }

        public bool IsEnabledGPTask
        {
            get => _isEnabledGpTask;
            set
            {
                _isEnabledGpTask = value;
                PropertyChanged.Raise(() => IsEnabledGPTask);
            }
        }

        /// <summary>
        /// These URL properties raise no change notification.
        /// </summary>
        public string? VisibilityInputUrl { set; get; }
        public string? VisibilityResultUrl { set; get; }

        public string? ElevationInputUrl { set; get; }
        public string? ElevationResultUrl { set; get; }
    }
}

/*
 * Holds the plugin's settings: the bookmark and context arrays and three flags. Each flag setter
 * raises PropertyChanged so that bound UI refreshes. GetControl supplies the control for editing
 * these settings. GetPluginInfo resolves the plugin instance from the base class's service
 * provider. The class declares its own PropertyChanged as an override event, and the setters raise
 * that event.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.MapBookmarksPlugin.Graphics;
using WELNEVEL.MapBookmarksPlugin.Model;
using WELNEVEL.MapBookmarksPlugin.Utils;
using WELNEVEL.MapBookmarksPlugin.Windows;

namespace WELNEVEL.MapBookmarksPlugin
{
    public class MapBookmarksPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        private readonly ILogger<CommonProperties> _logger;
        private readonly IServiceProvider _serviceProvider;
        private bool _isMinimalizedBookmark;
        private bool _isMinimalizedContext;
        private bool _enableAutoContext;
        public MapBookmarksPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Starts as an empty array, not null, so both arrays can be enumerated before anything
        /// assigns them; assigning null is still possible.
        /// </summary>
        public Bookmark[] Bookmarks { get; set; } = Array.Empty<Bookmark>();

        public Context[] Contexts { get; set; } = Array.Empty<Context>();

        public bool IsMinimalizedBookmark
        {
            get => _isMinimalizedBookmark;
            set
            {
                _isMinimalizedBookmark = value;
                // Raised on every assignment, even when the new value equals the old one; the
                // other two flags behave the same way.
                PropertyChanged.Raise(() => IsMinimalizedBookmark);
            }
        }

        public bool IsMinimalizedContext
        {
            get => _isMinimalizedContext;
            set
            {
                _isMinimalizedContext = value;
                PropertyChanged.Raise(() => IsMinimalizedContext);
            }
        }

        public bool EnableAutoContext
        {
            get => _enableAutoContext;
            set
            {
                _enableAutoContext = value;
                PropertyChanged.Raise(() => EnableAutoContext);
            }
        }

        public override UserControl GetControl()
        {
            return new BookmarksPropertiesControl();
        }

        public override void SetDefaultValues()
        {
            // there is no logic connected to default values in this plugin
        }

        public override IPluginInfo GetPluginInfo()
        {
            // Uses the base ServiceProvider property; the result is null when MapBookmarksPlugin
            // is not registered.
            return ServiceProvider.GetService<MapBookmarksPlugin>();
        }

        public override event PropertyChangedEventHandler PropertyChanged;
    }
}

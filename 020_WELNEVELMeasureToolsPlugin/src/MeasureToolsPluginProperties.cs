/*
 * Settings entry for the measuring tools that holds one Enabled flag. The flag is shown through
 * its DisplayName, Description and Category attributes instead of a custom control, and it
 * defaults to true. Each change is announced through PropertyChanged. The plugin info is looked up
 * from the service provider on every call rather than cached.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.MeasureToolsPlugin
{
    public class MeasureToolsPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        private bool _enabled;

        public override event PropertyChangedEventHandler PropertyChanged;

        public MeasureToolsPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
        }

        public override IPluginInfo GetPluginInfo() => ServiceProvider.GetService<MeasureToolsPlugin>();

        /// <summary>
        /// No control of its own; the setting is shown through the attributed property below.
        /// </summary>
        public override UserControl GetControl() => null;

        public override void SetDefaultValues()
        {
            Enabled = true;
        }

        [DisplayName("Povolit")]
        [Description("Zapnutí / vypnutí nástrojů měření")]
        [Category("Základní")]
        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                // This is raised on every assignment, even when the value does not change, so
                // listeners can see repeated notifications for the same value.
                PropertyChanged.Raise(() => Enabled);
            }
        }
    }
}

/*
 * Holds the editing plugin's settings, exposing one Enabled flag with a display name, description
 * and category for a property grid. Each assignment to Enabled raises PropertyChanged.
 * SetDefaultValues turns the plugin on. GetPluginInfo resolves the plugin from the service
 * provider, and GetControl supplies no custom settings control.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.AgrEditPlugin.GeomEditor;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
namespace WELNEVEL.AgrEditPlugin
{
    public class AgrEditPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        private readonly AgrEditPlugin _measureToolsPlugin;
        private bool _enabled = false;
        public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Resolves the plugin from the container on every call; GetService yields null if it is
        /// not registered.
        /// </summary>
        public override IPluginInfo GetPluginInfo() => ServiceProvider.GetService<AgrEditPlugin>();
        public override UserControl GetControl() => null;
        public override void SetDefaultValues()
        {
            Enabled = true;
        }
        [DisplayName("Povolit")]
        [Description("Zapnutí / vypnutí pluginu editace")]
        [Category("Základní")]
        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                // Fires on every assignment, even when the value has not changed.
                PropertyChanged.Raise(() => Enabled);
            }
        }
        public AgrEditPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
        }
    }
}

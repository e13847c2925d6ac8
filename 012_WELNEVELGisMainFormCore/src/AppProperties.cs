using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.GisMainFormCore
{
    /// <summary>
    /// Vlastnosti spouštěné aplikace
    /// </summary>
    public class AppProperties : CommonProperties, INotifyPropertyChanged
    {

        /// <summary>
        /// Verze aplikace
        /// </summary>
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Datum a čas konverze projektu
        /// </summary>
        public DateTime? ConvertedDateTime { get; set; }

        /// <summary>
        /// Pluginy, na ktré byl přiveden starší projekt
        /// </summary>
        public string ConvertedPlugins { get; set; }

        /// <summary>
        /// Verze aplikace, v níž byl projekt vytvořen
        /// </summary>
        public string CreatedApplicationVersion { get; set; }

        /// <summary>
        /// Datum a čas vytvoření projektu
        /// </summary>
        public DateTime? CreatedDateTime { get; set; }  

        /// <summary>
        /// Datum a čas posledního uložení projektu
        /// </summary>
        public DateTime? LastSavedDateTime { get; set; }

        /// <summary>
        /// Název konfigurace. Bývalo uloženo v ProjectProperties.
        /// </summary>
        public string OldConfName { get; set; }

        /// <summary>
        /// Bývalo uloženo v ProjectProperties.
        /// </summary>
        public string OldIzsAdminVersion { get; set; }

        /// <summary>
        /// Calls SetDefaultValues after the base constructor, so a new instance starts with the
        /// creation time and both version strings filled in.
        /// </summary>
        public AppProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            SetDefaultValues();
        }

        public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns null, so the settings dialog falls back to a property grid if this type ever
        /// gets a tab.
        /// </summary>
        public override UserControl GetControl()
        {
            return null;
        }

        /// <summary>
        /// Returns null, so the settings dialog shows this type only if it is also
        /// GeneralProperties.
        /// </summary>
        public override IPluginInfo GetPluginInfo()
        {
            return null;
        }

        /// <summary>
        /// Creation time and created version come from the running entry assembly, so they match
        /// ApplicationVersion for a new project; values loaded later can overwrite them.
        /// </summary>
        public override void SetDefaultValues(){
            CreatedDateTime = DateTime.Now;
            CreatedApplicationVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
            ApplicationVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
        }
    }
}

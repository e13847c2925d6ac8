/*
 * Holds the application's general settings as a CommonProperties subclass: ribbon visibility,
 * animations, error message boxes, proxy values, GUI enlargement and font size. Their DisplayName,
 * Category and Description attributes supply the labels, groups and help texts for a
 * property-editing view. Construction passes the logger and service provider to the base and then
 * applies the defaults.
 */
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.Commons.Extensions.SystemExtensions;
using System.Timers;
// ReSharper disable MemberCanBePrivate.Global

namespace WELNEVEL.GisMainFormCore
{
    public class GeneralProperties : CommonProperties, INotifyPropertyChanged
    {
        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns null, so these settings supply no plugin info.
        /// </summary>
        public override IPluginInfo GetPluginInfo()
        {
            return null;
        }

        /// <summary>
        /// Returns null, so no dedicated control is supplied for these settings.
        /// </summary>
        public override UserControl GetControl()
        {
            return null;
        }

        /// <summary>
        /// Resets every setting except ProxyPort, which keeps its current value. On a new instance
        /// that value is 0, because nothing here assigns the int.
        /// </summary>
        public override void SetDefaultValues()
        {
            IsRibbonVisible = true;
            IsAnimationEnabled = true;
            ShowErrorMessageBox = false;
            ProxySettings = string.Empty;
            ProxyUrl = string.Empty;
            EnlargeGui = false;
            FontSize = 12;
        }

        [DisplayName("Viditelnost ribbonu")]
        [Category(@"Základní")]
        [Description("Viditelnost ribbonu (pásu karet) po spuštění aplikace")]
        public bool IsRibbonVisible { get; set; }
        
        [DisplayName("Animace")]
        [Category(@"Základní")]
        [Description("Animace ovládacích komponent")]
        public bool IsAnimationEnabled { get; set; }
        
        [DisplayName("Zobrazit neočekavané chyby")]
        [Category(@"Základní")]
        [Description("Zobrazí messageBox pokud nastane neočekavaná chyba aplikace")]
        public bool ShowErrorMessageBox { get; set; }

        [DisplayName("List bypass adres")]
        [Category(@"Proxy")]
        [Description("Seznam bypass adres oddělených středníkem. Pokud se nastaví tak má přednost před nastavením ve vlastnostech IE")]
        public string ProxySettings { get; set; }
        
        [DisplayName("Proxy URL")]
        [Category(@"Proxy")]
        [Description("Pokud se nastaví tak má přednost před nastavením ve vlastnostech IE")]
        public string ProxyUrl { get; set; }
        
        [DisplayName("Proxy port")]
        [Category(@"Proxy")]
        [Description("Má význam jen když se nastaví vlastnost proxy URL")]
        public int ProxyPort { get; set; }

        [DisplayName(@"Zvětšit GUI")]
        [Category(@"Zobrazení")]
        [Description("Změna velikosti fontu se projeví až po restartu aplikace.")]
        public bool EnlargeGui { get; set; }

        [DisplayName(@"Velikost fontu")]
        [Category(@"Zobrazení")]
        [Description("Změna velikosti fontu se projeví až po restartu aplikace.\nOptimalizované velikosti 12, 14, 16 a 18. (výchozí je 12)")]
        public int FontSize { get; set; }

        public GeneralProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            // Runs the overridable SetDefaultValues after the base constructor, so a new instance
            // starts with the ribbon visible, animation on, error boxes off, empty proxy strings,
            // normal GUI size and font size 12.
            SetDefaultValues();
        }
    }
}

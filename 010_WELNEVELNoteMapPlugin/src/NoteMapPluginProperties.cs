/*
 * Holds the note plugin's settings, with display names, categories and descriptions for a property
 * editor. Defaults are applied in the constructor: message notification, drawing enabled and no
 * saved graphics. GetPluginInfo looks up the NoteMapPlugin instance from the service container,
 * and GetControl creates a new properties control on each call.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.NoteMapPlugin.Graphics;
using static WELNEVEL.Commons.Extensions.PropertyChangedExtensions.PropertyChangedExtensions;

namespace WELNEVEL.NoteMapPlugin
{
    public class NoteMapPluginProperties : CommonProperties, System.ComponentModel.INotifyPropertyChanged
    {
        public override event PropertyChangedEventHandler? PropertyChanged;

        public NoteMapPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            SetDefaultValues();
        }

        public override IPluginInfo? GetPluginInfo()
        {
            // Returns null when there is no service provider or when NoteMapPlugin isn't
            // registered.
            return ServiceProvider?.GetService<NoteMapPlugin>();
        }

        public override UserControl GetControl()
        {
            return new Graphics.NoteMapPropertiesControl();
        }

        public override void SetDefaultValues()
        {
            NoteMapNotification = NotificationTargetEnum.Message;
            IsEnabledNote = true;
            // An empty string stands for no saved graphics.
            SavedJsonGraphics = string.Empty;
        }

        [DisplayName("Notifikace chyby")]
        [Category("Základní")]
        [Description("Zobrazení notifikace o chybě při kreslení v mapě.")]
        public NotificationTargetEnum NoteMapNotification { get; set; }


        /// <summary>
        /// Backing field for IsEnabledNote; its setter raises PropertyChanged so bound views
        /// update. NoteMapNotification and SavedJsonGraphics are auto-properties and raise no
        /// change notification.
        /// </summary>
        private bool _isEnabledNote;

        [DisplayName("Povolit kreslení")]
        [Category("Základní")]
        [Description("")]
        public bool IsEnabledNote
        {
            get
            {
                return _isEnabledNote;
            }
            set
            {
                _isEnabledNote = value;
                PropertyChanged.Raise(() => IsEnabledNote);
            }
        }

        public string SavedJsonGraphics { get; set; }
    }
}

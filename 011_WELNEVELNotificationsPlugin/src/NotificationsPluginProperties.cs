/*
 * Holds the notification plugin's settings, with display names, categories and descriptions
 * supplied by attributes, and fills in defaults when constructed. NotificationViewModel reads
 * EnabledNotification, MaxCountNotificationsDockWindow and ShowPopupNotification each time a
 * notification is added.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.NotificationsPlugin
{
    public class NotificationsPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        private bool _showNotificationButton;

        #region Public Properties

        /// <summary>
        /// When false, AddNotificationBase drops every non-Error notification before it reaches the
        /// collection.
        /// </summary>
        [DisplayName("Povolit notifikace")]
        [Category("Základní")]
        [Description("Povolit zobrazování notifikací v aplikaci")]
        public bool EnabledNotification { get; set; }

        [DisplayName("Úroveň notifikace")]
        [Category("Základní")]
        [Description("Zobrazení nově příchozí notifikace od zvolené úrovně (podrobněji viz dokumentace)")]
        public NotificationTypeEnum LevelAutoShowNotificationExpander { get; set; }

        /// <summary>
        /// AddNotificationBase adds first, then removes the oldest entry once the count reaches
        /// this value; with the default 100, adding the hundredth item drops the first and leaves
        /// 99.
        /// </summary>
        [DisplayName("Počet notifikací")]
        [Category("Základní")]
        [Description("Maximální počet notifikací v dokovacím okně")]        
        public int MaxCountNotificationsDockWindow { get; set; }

        [DisplayName("Zobrazit tlačítko notifikací")]
        [Category("Základní")]
        [Description("V ribbonu zobrazí tlačítko pro zapnutí notifikačního okna")]
        public bool ShowNotificationButton
        {
            get => _showNotificationButton;
            // Of these settings, only this setter raises PropertyChanged.
            set
            {
                _showNotificationButton = value;
                PropertyChanged.Raise(() => ShowNotificationButton);
            }
        }

        /// <summary>
        /// When false, Info and Warning notifications still enter the collection but get no desktop
        /// alert or dialog; this check lets Error ones through.
        /// </summary>
        [DisplayName("Zobrazit notifikaci")]
        [Category("Základní")]
        [Description("Zobrazit notifikaci typu dialogové okno a vyskakovací okno, notifikace zůstanou jen v okně notifikací")]
        public bool ShowPopupNotification { get; set; }

        #endregion

        #region Public Constructors

        public NotificationsPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
        {
            // Defaults are applied at construction, so MaxCountNotificationsDockWindow is 100
            // rather than 0 until something else sets it.
            SetDefaultValues();
        }

        #endregion

        #region Public Events

        public override event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Methods

        public override UserControl GetControl()
        {
            return null;
        }

        public override IPluginInfo GetPluginInfo()
        {
            // GetService returns null if no NotificationsPlugin is registered.
            return ServiceProvider.GetService<NotificationsPlugin>();
        }

        public override void SetDefaultValues()
        {
            MaxCountNotificationsDockWindow = 100;
            LevelAutoShowNotificationExpander = NotificationTypeEnum.Error;
            ShowNotificationButton = true;
            EnabledNotification = true;
            ShowPopupNotification = true;
        }

        #endregion
    }
}

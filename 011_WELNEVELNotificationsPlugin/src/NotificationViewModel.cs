using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.NotificationsPlugin.Properties;
using WELNEVEL.NotificationsPlugin.Windows;
using TelerikUtils.PredefinedDialogs;

namespace WELNEVEL.NotificationsPlugin
{
    /// <summary>
    /// ViewModel pro zobrazení notifikací.
    /// </summary>
    public class NotificationViewModel : INotificationManager, ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        private readonly ILogger<NotificationViewModel> _logger;
        /// <summary>
        /// Alerts stack at the bottom right of the screen, at most five shown at once by the
        /// manager.
        /// </summary>
        private readonly RadDesktopAlertManager _alertManager;
        private readonly IServiceProvider _serviceProvider;

        private IExpanderManager _expanderControler;
        private NotificationModel _notificationModel;
        private NotificationWindow _notificationWindow;
        private NotificationsPluginProperties _properties;
        private ICommand _removeAllDockNotificationsCommand;
        private ICommand _removeNotificationCommand;

        /// <summary>
        /// Získává model notifikací.
        /// </summary>
        public NotificationModel NotificationModel => _notificationModel;

        /// <summary>
        /// ICommand pro odstranění všech notifikací.
        /// </summary>
        public ICommand RemoveAllNotificationsCommand =>
            _removeAllDockNotificationsCommand ?? (_removeAllDockNotificationsCommand =
                new RelayCommand(p =>
                {
                    // Clearing first and then adding the confirmation means the list afterwards
                    // holds exactly that one Info entry, so the command stays executable.
                    NotificationModel.NotificationCollection.Clear();
                    AddNotification(Resources.NotificationsPlugin_RemoveAllNotificationsCommand_Notification_Caption,
                        Resources.NotificationsPlugin_RemoveAllNotificationsCommand_Notification_Text, NotificationTypeEnum.Info, NotificationTargetEnum.DockWindow);
                },
                    p => NotificationModel.NotificationCollection.Count > 0));

        /// <summary>
        /// ICommand pro odstranění konkrétní notifikace.
        /// </summary>
        public ICommand RemoveNotificationCommand =>
            _removeNotificationCommand ?? (_removeNotificationCommand =
                new RelayCommand(p => { NotificationModel.NotificationCollection.Remove(p as Notification); },
                    p => NotificationModel.NotificationCollection.Count > 0));

        /// <summary>
        /// Konstruktor pro NotificationViewModel.
        /// </summary>
        /// <param name="serviceProvider">Poskytovatel služeb.</param>
        /// <param name="logger">Logger.</param>
        public NotificationViewModel(IServiceProvider serviceProvider, ILogger<NotificationViewModel> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            _logger.LogInformation("Assembly: " + Assembly.GetAssembly(GetType())?.ToString());
            // 5 is the maximum number of simultaneously visible alerts for the manager.
            _alertManager = new RadDesktopAlertManager(AlertScreenPosition.BottomRight, 5);
        }

        #region Public Methods

        /// <summary>
        /// Metoda pro přidání notifikace.
        /// </summary>
        /// <param name="caption">Přidá Nadpis notifikace </param>
        /// <param name="text">Přidá Text notifikace</param>
        /// <param name="type">Nastaví typ notifikace</param>
        /// <param name="command">Nastaví command po kliknutí na notifikaci</param>
        /// <param name="commandParameter">Parametr commandu po kliknutí na kontrolu </param>
        /// <param name="colorCode">Nastaví barvu pozadí kontrolu pomocí hexa kódu barvy, např: #000000</param>
        /// <param name="image">Nastaví obrázek do kontroly</param>
        /// <param name="duration">Nastaví dobu zobrazení kontroly</param>
        /// <param name="canAutoClose">Povolí při delší době zobrazení automatické skrytí kontroly</param>
        /// <param name="soundPath">Cesta k .wav zvukovému souboru. Pokud je zadáno, zahraje se po zobrazení notifikace.</param>
        public void AddNotification(string caption, string text, NotificationTypeEnum type,
            NotificationTargetEnum target, ICommand command, object commandParameter, string colorCode, Image image,
            int duration, bool canAutoClose, string soundPath)
        {
            AddNotificationBase(caption, text, type, target, command, commandParameter, colorCode, image, duration,
                canAutoClose, soundPath);
        }

        /// <summary>
        /// Metoda pro přidání notifikace.
        /// </summary>
        /// <param name="caption">Přidá Nadpis notifikace </param>
        /// <param name="text">Přidá Text notifikace</param>
        /// <param name="type">Nastaví typ notifikace</param>
        /// <param name="command">Nastaví command po kliknutí na notifikaci</param>
        /// <param name="commandParameter">Parametr commandu po kliknutí na kontrolu </param>
        public void AddNotification(string caption, string text, NotificationTypeEnum type,
            NotificationTargetEnum target, ICommand command, object commandParameter)
        {
            AddNotificationBase(caption, text, type, target, command, commandParameter);
        }

        /// <summary>
        /// Metoda pro přidání notifikace.
        /// </summary>
        /// <param name="caption">Přidá Nadpis notifikace </param>
        /// <param name="text">Přidá Text notifikace</param>
        /// <param name="type">Nastaví typ notifikace</param>
        public void AddNotification(string caption, string text, NotificationTypeEnum type,
            NotificationTargetEnum target)
        {
            AddNotificationBase(caption, text, type, target);
        }

        /// <summary>
        /// Metoda pro přidání notifikace.
        /// </summary>
        /// <param name="caption">Přidá Nadpis notifikace </param>
        /// <param name="text">Přidá Text notifikace</param>
        /// <param name="type">Nastaví typ notifikace</param>
        /// <param name="command">Nastaví command po kliknutí na notifikaci</param>
        /// <param name="commandParameter">Parametr commandu po kliknutí na kontrolu </param>
        /// <param name="colorCode">Nastaví barvu pozadí kontrolu pomocí hexa kódu barvy, např: #000000</param>
        /// <param name="image">Nastaví obrázek do kontroly</param>
        public void AddNotification(string caption, string text, NotificationTypeEnum type,
            NotificationTargetEnum target, ICommand command, object commandParameter, string colorCode, Image image)
        {
            AddNotificationBase(caption, text, type, target, command, commandParameter, colorCode, image);
        }

        /// <summary>
        /// Metoda pro přidání notifikace.
        /// </summary>
        /// <param name="caption">Přidá Nadpis notifikace </param>
        /// <param name="text">Přidá Text notifikace</param>
        /// <param name="type">Nastaví typ notifikace</param>
        /// <param name="command">Nastaví command po kliknutí na notifikaci</param>
        /// <param name="commandParameter">Parametr commandu po kliknutí na kontrolu </param>
        /// <param name="colorCode">Nastaví barvu pozadí kontrolu pomocí hexa kódu barvy, např: #000000</param>
        /// <param name="image">Nastaví obrázek do kontroly</param>
        /// <param name="duration">Nastaví dobu zobrazení kontroly</param>
        /// <param name="canAutoClose">Povolí při delší době zobrazení automatické skrytí kontroly</param>
        public void AddNotification(string caption, string text, NotificationTypeEnum type,
            NotificationTargetEnum target, ICommand command, object commandParameter, string colorCode, Image image,
            int duration, bool canAutoClose)
        {
            AddNotificationBase(caption, text, type, target, command, commandParameter, colorCode, image, duration,
                canAutoClose);
        }


        /// <summary>
        /// Metoda pro přidání notifikace.
        /// </summary>
        /// <param name="caption">Přidá Nadpis notifikace </param>
        /// <param name="text">Přidá Text notifikace</param>
        /// <param name="type">Nastaví typ notifikace</param>
        /// <param name="command">Nastaví command po kliknutí na notifikaci</param>
        /// <param name="commandParameter">Parametr commandu po kliknutí na kontrolu </param>
        /// <param name="colorCode">Nastaví barvu pozadí kontrolu pomocí hexa kódu barvy, např: #000000</param>
        /// <param name="image">Nastaví obrázek do kontroly</param>
        /// <param name="duration">Nastaví dobu zobrazení kontroly</param>
        public void AddNotification(string caption, string text, NotificationTypeEnum type,
            NotificationTargetEnum target, ICommand command, object commandParameter, string colorCode, Image image,
            int duration)
        {
            AddNotificationBase(caption, text, type, target, command, commandParameter, colorCode, image, duration);
        }
        /// <summary>
        /// Metoda pro přidání notifikace.
        /// </summary>
        /// <param name="caption">Přidá Nadpis notifikace </param>
        /// <param name="test">Přidá Text notifikace</param>
        /// <param name="info">Nastaví typ notifikace</param>
        public void AddNotification(string caption, string test, NotificationTypeEnum info)
        {
            // This overload always targets a popup alert, unlike the others, which take the target
            // from the caller.
            AddNotificationBase(caption, test, info, NotificationTargetEnum.Popup);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Událost pro notifikaci změn v datech.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Notify ve chvíli, kdy jsou všechny závislosti vyřešeny a importovány
        /// </summary>
        public void OnImportsSatisfied()
        {
            // All dependencies are resolved here, not in the constructor, so AddNotificationBase
            // and Initialized depend on this having run.
            _properties = _serviceProvider.GetService<NotificationsPluginProperties>();
            _notificationModel = _serviceProvider.GetService<NotificationModel>();
            _notificationWindow = _serviceProvider.GetService<NotificationWindow>();
            _expanderControler = _serviceProvider.GetService<IExpanderManager>();
            _notificationModel = _serviceProvider.GetService<NotificationModel>();
            if (_notificationWindow != null)
            {
                // The window binds through NotificationModel.NotificationViewSource.View, so its
                // DataContext must be this view model rather than the model.
                _notificationWindow.DataContext = this;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Základní metoda pro přidání notifikace, která zavolá ostatní metody pro přidání notifikace a nastavení jejich parametrů. 
        /// </summary>
        private void AddNotificationBase(string caption, string text, NotificationTypeEnum type,
            NotificationTargetEnum target, ICommand command = null, object commandParameter = null,
            string colorCode = null, Image image = null, int duration = 3000, bool canAutoClose = true, string soundPath = null)
        {
            // Invoke marshals onto the UI thread and blocks the caller until done, because the
            // ObservableCollection and the WPF alerts may only be touched there; callers on any
            // thread can add notifications.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Errors bypass the global switch, so a disabled plugin still records and shows
                // errors.
                if (!_properties.EnabledNotification && (type != NotificationTypeEnum.Error)) return;

                // add to collection
                NotificationModel.NotificationCollection.Add(new Notification
                {
                    Caption = caption,
                    Text = text,
                    Type = type,
                    Time = DateTime.Now,
                    Command = command,
                    CommandParameter = commandParameter
                });

                // limit the number of notifications in the dock window
                if (NotificationModel.NotificationCollection.Count >= _properties.MaxCountNotificationsDockWindow)
                {
                    NotificationModel.NotificationCollection.Remove(NotificationModel.NotificationCollection.FirstOrDefault());
                }

                // A non-positive duration records the notification silently: no dialog, alert or
                // sound.
                if (duration <= 0) return;
                // Suppression of popups never applies to errors.
                if (!_properties.ShowPopupNotification && type != NotificationTypeEnum.Error) return;
                switch (target)
                {
                    // Message boxes are shown inside Invoke, so the calling thread waits until the
                    // user closes the dialog.
                    case NotificationTargetEnum.TaskDialog:
                        switch (type)
                        {
                            case NotificationTypeEnum.Info:
                                RadWindowHelper.ShowInfoMB(text, caption);
                                break;
                            case NotificationTypeEnum.Warning:
                                RadWindowHelper.ShowWarningMB(text, caption);
                                break;
                            case NotificationTypeEnum.Error:
                                RadWindowHelper.ShowErrorMB(text, caption);
                                break;
                        }
                        break;
                    // Both slide-window and popup targets are shown as the same desktop alert.
                    case NotificationTargetEnum.DesktopSlideWindow:
                    case NotificationTargetEnum.Popup:
                        var color = GetColor(type, colorCode);
                        // A caller-supplied image takes precedence over the severity icon.
                        image = image ?? GetImage(type);
                        _alertManager.ShowAlert(new RadDesktopAlert()
                        {
                            Header = caption,
                            Content = text,
                            Icon = image,
                            IconColumnWidth = 48,
                            IconMargin = new Thickness(10, 0, 20, 0),
                            Command = command,
                            CommandParameter = commandParameter,
                            ShowDuration = duration,
                            Background = color,
                            CanAutoClose = canAutoClose
                        }, true);
                        break;
                }

                // přehrávání zvuku, pokud je soundPath zadáno
                if (!string.IsNullOrWhiteSpace(soundPath))
                {
                    try
                    {
                        // A missing file or a non-wav path quietly skips the sound, and the
                        // notification itself has already been shown.
                        if (!File.Exists(soundPath))
                            return;

                        // This is a substring test, so any path containing ".wav" passes, not only
                        // paths ending in it.
                        if (!soundPath.Contains(".wav"))
                            return;
                        SoundPlayer _player = new SoundPlayer(soundPath);
                        _player.Play();
                        _player.Dispose();
                    }
                    catch (Exception err)
                    {
                        // Sound failures are logged only and never escape the dispatcher call, so
                        // playback problems do not disturb the caller.
                        _logger.LogError($"An error occurred while playing the sound: {err.Message}");
                    }
                }
            });
        }

        /// <summary>
        /// Metoda pro obdarvení notifikace dle zvolené úrovně. 
        /// </summary>
        /// <returns>Vrací barvu pro zvolenou úroveň notifikace.</returns>
        private Brush GetColor(NotificationTypeEnum type, string colorCode)
        {
            // check for color code
            if (!string.IsNullOrWhiteSpace(colorCode))
            {
                // A code without '#' gets one prefixed, so "FF0000" and "#FF0000" give the same
                // color.
                if (!colorCode.Contains('#'))
                    colorCode = $"#{colorCode}";

                // ConvertFromString throws on text that is not a color, and that exception leaves
                // AddNotificationBase through Invoke.
                var convertedColor = ColorConverter.ConvertFromString(colorCode);
                if (convertedColor != null)
                {
                    return new SolidColorBrush((Color)convertedColor);
                }
            }

            switch (type)
            {
                // Built-in colors include an alpha byte, so severity backgrounds are partly
                // transparent.
                case NotificationTypeEnum.Info:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#c8225068"));
                case NotificationTypeEnum.Warning:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#c8aa4400"));
                case NotificationTypeEnum.Error:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#c8aa0000"));
            }

            // Reached only for a type outside Info, Warning and Error with no color code.
            return new SolidColorBrush(Office2016Palette.Palette.AccentColor);
        }

        /// <summary>
        /// Metoda pro získání ikony notifikace dle zvolené úrovně.
        /// </summary>
        /// <returns>Vrací obrázek pro zvolenou úroveň notifikace.</returns>
        private Image GetImage(NotificationTypeEnum type)
        {
            // Each call loads a new dictionary from the plugin assembly, so every alert gets its
            // own Image element; one element cannot sit in two visual trees.
            var color = new ResourceDictionary
            {
                Source = new Uri("WELNEVEL.NotificationsPlugin;component/Graphics/ResourceDictionary.xaml",
                    UriKind.Relative)
            };
            switch (type)
            {
                case NotificationTypeEnum.Info:
                    return (Image)color["InfoImage"];
                case NotificationTypeEnum.Warning:
                    return (Image)color["WarningImage"];
                case NotificationTypeEnum.Error:
                    return (Image)color["ErrorImage"];
            }

            // Unknown types get no icon, and the alert is then shown without one.
            return null;
        }

        /// <summary>
        /// Metoda volaná inicializaci dat modulu.
        /// </summary>
        public void Initialized()
        {
            // Registers the window as a ribbon expander; the null check covers a host without an
            // expander manager.
            _expanderControler?.RegisterExpander(_notificationWindow, "Notifikace",
                "/WELNEVEL.NotificationsPlugin;component/Images/notification32.png",
                "OthersRibbonTab/SettingsRibbonGroup/", 10, 250, 200);

            // Unlike the expander, the window is not checked for null here, so it must have been
            // resolved in OnImportsSatisfied.
            _notificationWindow.NotificationDataGrid.MaxHeight = 250;
        }

        #endregion
    }
}

using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.NotificationsPlugin.Windows;

namespace WELNEVEL.NotificationsPlugin
{
    /// <summary>
    /// Třída NotificationModel pro správu notifikací.
    /// </summary>
    public class NotificationModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification, ISingletonService
    {
        /// <summary>
        /// Zero-based position in PopupCollection; the public PopupIndex exposes it one-based.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private NotificationWindow _notificationWindow;
        /// <summary>
        /// All three severity filters start enabled, so every notification is visible in the dock
        /// window until the user unticks a type.
        /// </summary>
        private bool _isDisplayedError = true;
        private bool _isDisplayedInfo = true;
        private bool _isDisplayedWarning = true;
        private int _popupIndex;

        /// <summary>
        /// Vrací nebo nastavuje, zda jsou zobrazeny chyby.
        /// </summary>
        public bool IsDisplayedError
        {
            get => _isDisplayedError;
            set
            {
                _isDisplayedError = value;
                PropertyChanged.Raise(() => IsDisplayedError);
                // Refresh re-runs NotificationViewSource_Filter over the whole collection, so the
                // grid follows the new flag at once rather than only for items added later.
                NotificationViewSource.View.Refresh();
            }
        }

        /// <summary>
        /// Vrací nebo nastavuje, zda jsou zobrazeny informace.
        /// </summary>
        public bool IsDisplayedInfo
        {
            get => _isDisplayedInfo;
            set
            {
                _isDisplayedInfo = value;
                PropertyChanged.Raise(() => IsDisplayedInfo);
                NotificationViewSource.View.Refresh();
            }
        }

        /// <summary>
        /// Vrací nebo nastavuje, zda jsou zobrazeny varování.
        /// </summary>
        public bool IsDisplayedWarning
        {
            get => _isDisplayedWarning;
            set
            {
                _isDisplayedWarning = value;
                PropertyChanged.Raise(() => IsDisplayedWarning);
                NotificationViewSource.View.Refresh();
            }
        }

        /// <summary>
        /// Získává nebo nastavuje kolekci notifikací.
        /// </summary>
        public ObservableCollection<Notification> NotificationCollection { get; set; }

        /// <summary>
        /// Získává nebo nastavuje zdroj zobrazení kolekce dat notifikací.
        /// </summary>
        public CollectionViewSource NotificationViewSource { get; set; }

        /// <summary>
        /// Získává kolekci notifikací zobrazených v popup režimu.
        /// </summary>
        public ObservableCollection<Notification> PopupCollection { get; private set; }

        /// <summary>
        /// Získává nebo nastavuje index notifikací zobrazovaných v popup režimu.
        /// </summary>
        public int PopupIndex
        {
            // One-based for display: an internal index of 0 is shown as 1, and setting 3 stores 2.
            get => _popupIndex + 1;
            set
            {
                _popupIndex = value - 1;
                PropertyChanged.Raise(() => PopupIndex);
                // SelectedNotification is computed from the index, so it has to be announced
                // whenever the index changes or bound views keep the old item.
                PropertyChanged.Raise(() => SelectedNotification);
            }
        }

        /// <summary>
        /// Získává nebo nastavuje stav zobrazení notifikací v popup režimu.
        /// </summary>
        public PopupStateEnum PopupState { get; set; }

        /// <summary>
        /// Získává aktuálně vybranou notifikaci v popup režimu.
        /// </summary>
        public Notification SelectedNotification
        {
            get
            {
                // An index at or past the end yields null instead of throwing, for example index 2
                // with two popups.
                if (PopupCollection.Count <= _popupIndex)
                {
                    return null;
                }
                return PopupCollection[_popupIndex];
            }
        }

        /// <summary>
        /// Konstruktor pro třídu NotificationModel.
        /// </summary>
        /// <param name="serviceProvider">Poskytovatel služeb.</param>
        public NotificationModel(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;

            PopupCollection = new ObservableCollection<Notification>();
            NotificationCollection = new ObservableCollection<Notification>();

            // The view wraps the same ObservableCollection, so additions and removals made through
            // NotificationCollection show up in the view without being copied.
            NotificationViewSource = new CollectionViewSource { Source = NotificationCollection };
            // The filter is attached before the sort so that the first view built already applies
            // both.
            NotificationViewSource.Filter += NotificationViewSource_Filter;
            // Sorts by the Time property name, newest first, so the grid shows the latest
            // notification on top whatever order items were added in.
            NotificationViewSource.SortDescriptions.Add(new SortDescription("Time", ListSortDirection.Descending));

            PopupState = PopupStateEnum.Closed;
        }

        /// <summary>
        /// Událost pro notifikaci změn v datech.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Metoda volaná po vyřešení závislostí.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // GetService returns null when the window is not registered; the model then stays
            // without a view and the DataContext is not set.
            _notificationWindow = _serviceProvider.GetService<NotificationWindow>();
            if (_notificationWindow != null)
            {
                _notificationWindow.DataContext = this;
            }
        }

        /// <summary>
        /// Metoda pro filtraci zobrazení notifikací na základě zvoleného typu.
        /// </summary>
        private void NotificationViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Items that are not Notification are left at the default Accepted value, which is
            // true.
            if (!(e.Item is Notification dataContext))
            {
                return;
            }
            // The three checks are independent ifs; a type other than Info, Warning or Error
            // matches none of them and so is always shown.
            if (dataContext.Type == NotificationTypeEnum.Info)
            {
                e.Accepted = IsDisplayedInfo;
            }
            if (dataContext.Type == NotificationTypeEnum.Warning)
            {
                e.Accepted = IsDisplayedWarning;
            }
            if (dataContext.Type == NotificationTypeEnum.Error)
            {
                e.Accepted = IsDisplayedError;
            }
        }
    }
}

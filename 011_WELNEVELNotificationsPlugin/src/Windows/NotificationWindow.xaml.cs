using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.NotificationsPlugin.Properties;

namespace WELNEVEL.NotificationsPlugin.Windows
{
    /// <summary>
    /// Interaction logic for NotificationWindow.xaml
    /// </summary>
    public partial class NotificationWindow : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// The view model is taken from the provider in OnImportsSatisfied and not in the
        /// constructor, which may help avoid a construction cycle, since the view model itself
        /// resolves this window.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private NotificationViewModel _notificationViewModel;
        
        /// <summary>
        /// Kolekce udávající povolené úkoly mapa
        /// </summary>
        public List<string> Rights { get; }


        /// <summary>
        /// InitializeComponent builds the grid from XAML; the DataContext is assigned later by the
        /// view model and the model.
        /// </summary>
        public NotificationWindow(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            // The same singleton view model that created the notifications, so deletions made here
            // act on the shared collection.
            _notificationViewModel = _serviceProvider.GetService<NotificationViewModel>();
        }
        
        /// <summary>
        ///  Popis funkce viz base. 
        /// </summary>
        public string Description => string.Empty;

        /// <summary>
        ///  Popis funkce viz base. 
        /// </summary>
        public DataTemplate HeaderDataTemplate => null;

        /// <summary>
        ///  Popis funkce viz base. 
        /// </summary>
        public string Title => Properties.Resources.NotificationWindow_Title;

        /// <summary>
        /// Získání hodnota IsMap
        /// </summary>
        public bool IsMap => false;



        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The row button's DataContext is the Notification of that row, which is passed
            // straight to the remove command.
            if (sender is Button button) _notificationViewModel.RemoveNotificationCommand.Execute(button.DataContext);
        }
    }
}

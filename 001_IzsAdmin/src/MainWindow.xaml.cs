/*
 * Hosts the main window and keeps the user's properties and last configuration across sessions in
 * application settings. Its two collaborators come from the container in OnImportsSatisfied rather
 * than the constructor, so they are set only after that call. Loading reads both back; closing
 * stores the configuration, and the user properties are stored once the window has closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using IzsAdmin.Properties;
using Newtonsoft.Json.Serialization;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WPFAppCommonClasses;

namespace IzsAdmin
{
    public partial class MainWindow : IMainWindow, ISingletonService, ICommonPropertiesSaver, IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<MainWindow> _logger;
        private IConfigurationLoader _configurationLoader;
        private ICommonPropertiesManager _commonPropertiesManager;

        public MainWindow(IServiceProvider serviceProvider, ILogger<MainWindow> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            InitializeComponent();
            // Registering itself here lets code that goes through Application.Current reach this
            // window.
            Application.Current.MainWindow = this;
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            // The properties manager turns the user's properties into one string, which is stored
            // and saved before the end of the run is logged.
            var userSettings = _commonPropertiesManager.SaveUserProperties();
            Settings.Default.UserSettings = userSettings;
            Settings.Default.Save();

            _logger.LogInformation("\n------------------------END APPLICATION ----------------------------------");
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            _commonPropertiesManager.LoadUserProperties(Settings.Default.UserSettings);
            // The configuration loader is optional, here as in OnClosing.
            _configurationLoader?.SetConfiguration(Settings.Default.LastConfigurations);
        }

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            // With no configuration loader, this writes null over the stored configuration.
            Settings.Default.LastConfigurations = _configurationLoader?.GetSerializedConfiguration();
            Settings.Default.Save();
        }

        public System.Windows.Controls.DockPanel MainDockPanel => this.DockPanel;
        
        #region ICommonPropertiesSaver

        public void LayoutUpdated(object sender, EventArgs e)
        {
        }

        public void PropertiesChanged()
        {
            // Marks the configuration as unsaved and refreshes the ribbon title; unlike the load
            // and close handlers, this needs the loader to be present.
            _configurationLoader.PropertiesSaved = false;
            _configurationLoader.SetRibbonTitle();
        }

        public event WELNEVEL.GisCore.CommonProperties.PropertiesStateChangedHandler? PropertiesStateChanged;

        public void InvokePropertiesStateChanged(string name)
        {
            // With no subscribers the event is null, and nothing is raised.
            PropertiesStateChanged?.Invoke(name);
        }

        #endregion

        public void OnImportsSatisfied()
        {
            // GetService returns null for an unregistered service, and the Loaded and Closing
            // handlers allow for that only with the loader.
            _configurationLoader = _serviceProvider.GetService<IConfigurationLoader>();
            _commonPropertiesManager = _serviceProvider.GetService<ICommonPropertiesManager>();
        }
    }
}

/*
 * Lets the user pick, save, load, add and delete GIS configurations stored by a configuration
 * service, through a dialog bound to this object and reached from two ribbon buttons. The service
 * endpoint is read from the first line of a text file under the user's Documents folder. If that
 * file is missing or reading it throws, a prompt asks for the endpoint, creates the client and
 * writes the answer back. The _listAwaitsEndpoint flag carries across that prompt, so the list is
 * fetched only after a client exists, and ServiceLoading is cleared if the prompt is cancelled.
 * Services are resolved and the buttons wired in OnImportsSatisfied.
 */
using GisPublicContracts.IntegrationDTOs.GisCfgDTO;
using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Extensions.SystemExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.JsonExtensions;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.ConfigurationLoaderPlugin;

public class CfgConfigurationLoader : INotifyPropertyChanged, IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider;
    private IControlManager? _controlManager;
    private readonly ILogger<CfgConfigurationLoader>? _logger;
    private IConfigurationManager? _configurationManager;
    private ICommonPropertiesManager? _propertiesManager;
    private ConfigurationLoaderViewModel? _configurationLoaderViewModel;
    /// <summary>
    /// Dispatcher of the thread that built the loader; continuations from the service tasks run
    /// through Invoke on it before they touch the bound collection and ServiceLoading.
    /// </summary>
    private readonly Dispatcher _dispatcher;
    /// <summary>
    /// Set by LoadCfgEndpoint when it falls back to the prompt. ShowServiceConfigurationWindowAsync
    /// reads it to skip its own list load, and the prompt callback reads and clears it to decide
    /// between loading the list and resetting ServiceLoading.
    /// </summary>
    private bool _listAwaitsEndpoint;

    private const string CfgServicePathFile = "cfgServicePath.txt";
    /// <summary>
    /// Plain concatenation with a trailing backslash, so ConfigurationPath becomes the Documents
    /// folder followed by IZSAdmin\cfgServicePath.txt.
    /// </summary>
    private static readonly string ConfigurationFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\IZSAdmin\";
    private static readonly string ConfigurationPath = ConfigurationFolder + CfgServicePathFile;

    public event PropertyChangedEventHandler? PropertyChanged;

    public CfgConfigurationLoader(IServiceProvider serviceProvider, ILogger<CfgConfigurationLoader> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        _dispatcher = Dispatcher.CurrentDispatcher;
    }

    public void Initialize()
    {
    }

    public void OnImportsSatisfied()
    {
        // Each service may be missing from the container; every later use goes through ?. or an
        // explicit null check.
        _controlManager = _serviceProvider?.GetService<IControlManager>();
        _configurationManager = _serviceProvider?.GetService<IConfigurationManager>();
        _propertiesManager = _serviceProvider?.GetService<ICommonPropertiesManager>();
        _configurationLoaderViewModel = _serviceProvider?.GetService<ConfigurationLoaderViewModel>();

        InicializeControls();
    }

    private void InicializeControls()
    {
        // A command is attached only when the returned control is a RadRibbonButton; any other
        // control is left without one.
        if (_controlManager?.GetMenuControl(typeof(MenuItems.PropertiesServiceRibbonButton)).Control is Telerik.Windows.Controls.RadRibbonButton myControl)
        {
            myControl.Command = new RelayCommand(param => { ShowServiceConfigurationWindowAsync(); });
        }
        if (_controlManager?.GetMenuControl(typeof(MenuItems.OpenAppConfig)).Control is Telerik.Windows.Controls.RadRibbonButton myControl1)
        {
            myControl1.Command = new RelayCommand(p =>
            {
                // An existing file is opened with the shell's default handler for editing. A
                // missing file leads to the prompt without setting _listAwaitsEndpoint, so that
                // prompt only creates the client and saves the file.
                if (File.Exists(ConfigurationPath))
                {
                    try
                    {
                        var processPathInfo = new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = ConfigurationPath,
                            UseShellExecute = true
                        };
                        System.Diagnostics.Process.Start(processPathInfo);
                    }
                    catch (Exception ex)
                    {
                        // Launch failures are shown to the user and are not logged.
                        RadWindowHelper.ShowWarningMB($"Chyba při otevírání souboru: {ex.Message}", "");
                    }
                }
                else
                {
                    // Zobrazit dialog pro zadání cesty
                    CreateCfgEndpoinFile();
                }
            });
        }
    }

    private void LoadCfgEndpoint()
    {
        // Only the first line is used; an empty file gives string.Empty, which is still passed to
        // CreateConfigurationClient.
        if (File.Exists(ConfigurationPath))
        {
            try
            {
                using var sr = new StreamReader(ConfigurationPath);
                var path = sr.ReadLine() ?? string.Empty;
                _configurationManager?.CreateConfigurationClient(path);
            }
            catch
            {
                // Zobrazit dialog pro zadání cesty
                _listAwaitsEndpoint = true;
                // Any exception from reading the file or creating the client ends here, with the
                // flag set so the prompt callback loads the list.
                CreateCfgEndpoinFile();
            }
        }
        else
        {
            // Zobrazit dialog pro zadání cesty
            _listAwaitsEndpoint = true;
            CreateCfgEndpoinFile();
        }
    }

    private void CreateCfgEndpoinFile()
    {
        // The callback runs when the prompt closes, with the entered text in PromptResult.
        Telerik.Windows.Controls.RadWindow.Prompt("Zadejte cestu ke konfigurační službě", (sender, args) =>
        {
            // The flag is copied and cleared first so a later prompt, such as one opened from the
            // OpenAppConfig button, does not inherit it.
            var listAwaitsEndpoint = _listAwaitsEndpoint;
            _listAwaitsEndpoint = false;
            // A null DialogResult (closed) and false (cancelled) are both treated as a refusal.
            if (!args.DialogResult.HasValue || !args.DialogResult.Value)
            {
                if (listAwaitsEndpoint)
                {
                    ServiceLoading = false;
                }
                return;
            }

            // The client is created and the list requested before the file is written, so the
            // session keeps working even if saving the path fails.
            _configurationManager?.CreateConfigurationClient(args.PromptResult);
            if (listAwaitsEndpoint)
            {
                LoadConfigurationList();
            }

            try
            {
                // CreateDirectory does nothing when the folder exists; StreamWriter replaces any
                // earlier file contents, and write errors are only logged.
                Directory.CreateDirectory(ConfigurationFolder);
                using var writer = new StreamWriter(ConfigurationPath);
                writer.Write(args.PromptResult);
            }
            catch (Exception e)
            {
                _logger?.LogError(e.Message);
            }
        });
    }

    public ObservableCollection<GisCfg> ServiceConfigurationCollection { get; private set; }
    public CollectionViewSource ConfigurationsCollectionViewSource { get; private set; }

    private GisCfg _selectedConfiguration;
    public GisCfg SelectedConfiguration
    {
        get => _selectedConfiguration;
        set
        {
            _selectedConfiguration = value;
            // Raised on every assignment, even when the value does not change.
            PropertyChanged.Raise(() => SelectedConfiguration);
        }
    }

    private string _newConfigurationName;
    public string NewConfigurationName
    {
        get => _newConfigurationName;
        set
        {
            _newConfigurationName = value;
            PropertyChanged.Raise(() => NewConfigurationName);
        }
    }

    private bool _serviceLoading;

    /// <summary>
    /// Set true around service calls; cleared when they finish or when the endpoint prompt is
    /// cancelled.
    /// </summary>
    public bool ServiceLoading
    {
        get => _serviceLoading;
        set
        {
            _serviceLoading = value;
            PropertyChanged.Raise(() => ServiceLoading);
        }
    }

    /// <summary>
    /// Plain auto-properties, so resetting them raises no PropertyChanged.
    /// </summary>
    public string NewConfigurationDescription { get; set; }
    public string NewConfigurationAuthor { get; set; }

    /// <summary>
    /// Runs synchronously: it resolves the endpoint, starts the list load and then blocks in
    /// ShowDialog until the window closes.
    /// </summary>
    private void ShowServiceConfigurationWindowAsync()
    {
        // Reset so a value left from an earlier opening cannot suppress this list load.
        _listAwaitsEndpoint = false;
        LoadCfgEndpoint();
        // The collection and its view are created once, on first opening, and reused afterwards;
        // the view sorts by Order ascending.
        if (ServiceConfigurationCollection == null)
        {
            ServiceConfigurationCollection = new ObservableCollection<GisCfg>();
            var sourceCollection = new CollectionViewSource { Source = ServiceConfigurationCollection };
            sourceCollection.SortDescriptions.Add(new System.ComponentModel.SortDescription("Order", System.ComponentModel.ListSortDirection.Ascending));
            ConfigurationsCollectionViewSource = sourceCollection;
        }
        // When the endpoint prompt is pending, the list load is left to its callback.
        if (!_listAwaitsEndpoint)
        {
            LoadConfigurationList();
        }
        ServiceLoading = true;

        var serviceConfigurationsWindow = new ServiceConfigurationsWindow { Owner = Application.Current.MainWindow, DataContext = this };
        serviceConfigurationsWindow.ShowDialog();
    }

    private void LoadConfigurationList()
    {
        // Nothing happens when no configuration manager is resolved. The collection is cleared
        // before the result is checked, so a failed load leaves the list empty.
        _configurationManager?.GetConfigurationListAsync().ContinueWith(response => _dispatcher.Invoke(() =>
        {
            ServiceConfigurationCollection.Clear();
            if (!response.IsNull(p => p.Result))
            {
                response.Result.ForEach(p => ServiceConfigurationCollection.Add(p));
            }
            else
            {
                RadWindowHelper.ShowErrorMB("Nepodařilo se načíst konfigurace", "Konfigurace");
            }
            ServiceLoading = false;
        }));
    }

    public ICommand SaveConfigurationToServiceCmd
    {
        get
        {
            // Created on first access and cached; enabled only while a configuration is selected,
            // like the load and delete commands.
            return _saveConfigurationToServiceCmd ??= new RelayCommand(p =>
            {
                SaveConfigurationToService();
            }, p => SelectedConfiguration != null);
        }
    }

    private ICommand _saveConfigurationToServiceCmd;

    public ICommand LoadConfigurationFromServiceCmd
    {
        get
        {
            return _loadConfigurationFromServiceCmd ??= new RelayCommand(p =>
            {
                LoadConfigurationFromService();
            }, p => SelectedConfiguration != null);
        }
    }

    private ICommand? _loadConfigurationFromServiceCmd;

    public ICommand DeleteConfigurationCmd
    {
        get
        {
            return _deleteConfigurationCmd ??= new RelayCommand(p =>
            {
                DeleteConfiguration();
            }, p => SelectedConfiguration != null);
        }
    }

    private ICommand? _deleteConfigurationCmd;

    public ICommand AddNewConfigurationName
    {
        get
        {
            return _addNewConfigurationName ??= new RelayCommand(p =>
            {
                AddNewConfiguration();
            }, p => !string.IsNullOrWhiteSpace(NewConfigurationName));
        }
    }

    private ICommand? _addNewConfigurationName;

    public ICommand NewConfigurationCmd
    {
        get
        {
            return _newConfigurationCmd ??= new RelayCommand(p =>
            {
                NewConfiguration();
            });
        }
    }

    private ICommand? _newConfigurationCmd;

    /// <summary>
    /// Confirms with the user, serializes the currently displayed properties, optimizes the text,
    /// stores it on the selection and sends it to the service.
    /// </summary>
    private async void SaveConfigurationToService()
    {
        if (!RadWindowHelper.ShowQuestionMB("Opravdu chcete uložit stávající konfiguraci do " + SelectedConfiguration.Name, "Konfigurace"))
        {
            return;
        }
        ServiceLoading = true;

        // Without a properties manager the text is empty, and it is still optimized and saved.
        var configuration = _propertiesManager?.SaveDisplayedProperties(new LayerContractResolver(), false) ?? string.Empty;
        configuration = ConfigurationLoaderViewModel.Optimize(configuration);

        // Assigned before the manager null check, so the selection holds the new text even when
        // the save stops there.
        SelectedConfiguration.Configuration = configuration;
        if (_configurationManager == null)
        {
            RadWindowHelper.ShowErrorMB("Nepodařilo se uložit konfiguraci", "Konfigurace");
            return;
        }
        var savedConfiguration = await _configurationManager.SaveConfigurationAsync(SelectedConfiguration);
        ServiceLoading = false;

        // Success requires the service to return identical configuration text. For example, if "B"
        // was sent and "A" came back, the selection reverts to "A" and an error is shown.
        if (savedConfiguration == null || !savedConfiguration.Configuration.Equals(SelectedConfiguration.Configuration))
        {
            if (savedConfiguration != null)
            {
                SelectedConfiguration.Configuration = savedConfiguration.Configuration;
            }
            RadWindowHelper.ShowErrorMB("Nepodařilo se uložit konfiguraci", "Konfigurace");
        }
        else
        {
            // On success the metadata from the service copy replaces the local values.
            SelectedConfiguration.Author = savedConfiguration.Author;
            SelectedConfiguration.Name = savedConfiguration.Name;
            SelectedConfiguration.Description = savedConfiguration.Description;
            SelectedConfiguration.Order = savedConfiguration.Order;
            RadWindowHelper.ShowInfoMB("Konfigurace byla uložena", "Konfigurace");
        }
    }

    private void LoadConfigurationFromService()
    {
        // The reverse of saving: the stored text is optimized and applied to the displayed
        // properties, then marked as saved under the selection's name. No confirmation is asked
        // and the service is not called.
        var configuration = SelectedConfiguration.Configuration;
        configuration = ConfigurationLoaderViewModel.Optimize(configuration);
        _propertiesManager?.LoadDisplayedProperties(configuration, new LayerContractResolver(), false);
        _configurationLoaderViewModel?.SetSaved(SelectedConfiguration.Name);
    }

    private async void DeleteConfiguration()
    {
        if (!RadWindowHelper.ShowQuestionMB("Opravdu chcete smazat konfiguraci " + SelectedConfiguration.Name + " ?", "Konfigurace"))
        {
            return;
        }
        if (_configurationManager == null)
        {
            RadWindowHelper.ShowErrorMB("Konfiguraci se nepodařilo smazat", "Konfigurace");
            return;
        }
        ServiceLoading = true;
        // The local list changes only when the service reports true.
        var deleted = await _configurationManager.DeleteConfigurationAsync(SelectedConfiguration.Id);
        ServiceLoading = false;
        if (deleted)
        {
            ServiceConfigurationCollection.Remove(SelectedConfiguration);
            RadWindowHelper.ShowInfoMB("Konfigurace byla smazána", "Konfigurace");
        }
        else
        {
            RadWindowHelper.ShowErrorMB("Konfiguraci se nepodařilo smazat", "Konfigurace");
        }
    }

    private async void AddNewConfiguration()
    {
        // Unlike the save path, the serialized text is not optimized. Order is the current count,
        // so with three listed configurations the new one gets 3.
        var newConfiguration = new GisCfg
        {
            Configuration = _propertiesManager?.SaveDisplayedProperties(new LayerContractResolver(), false),
            Name = NewConfigurationName,
            Description = NewConfigurationDescription,
            Author = NewConfigurationAuthor,
            Order = ServiceConfigurationCollection.Count
        };

        // Cleared before the save and whatever its result; the author field is kept.
        NewConfigurationName = string.Empty;
        NewConfigurationDescription = string.Empty;

        if (_configurationManager == null)
        {
            RadWindowHelper.ShowErrorMB("Nepodařilo se uložit konfiguraci", "Konfigurace");
            return;
        }
        ServiceLoading = true;
        var added = await _configurationManager.SaveConfigurationAsync(newConfiguration);
        if (added != null)
        {
            _configurationLoaderViewModel?.SetSaved(newConfiguration.Name);
            // Awaiting the ContinueWith task waits until the dispatcher has refilled the
            // collection, and only then is the info message shown.
            await _configurationManager.GetConfigurationListAsync().ContinueWith(response => _dispatcher.Invoke(() =>
            {
                ServiceConfigurationCollection.Clear();
                if (!response.IsNull(p => p.Result))
                {
                    response.Result.ForEach(p => ServiceConfigurationCollection.Add(p));
                }
                else
                {
                    RadWindowHelper.ShowErrorMB("Nepodařilo se načíst konfigurace", "Konfigurace");
                }
                ServiceLoading = false;
            }));
            RadWindowHelper.ShowInfoMB("Konfigurace byla uložena", "Konfigurace");
        }
        else
        {
            RadWindowHelper.ShowErrorMB("Nepodařilo se uložit konfiguraci", "Konfigurace");
            ServiceConfigurationCollection.Remove(newConfiguration);
        }
        // Cleared on both the success and the failure path.
        ServiceLoading = false;
    }

    private void NewConfiguration()
    {
        // Shares this loader as DataContext, so the window sees the same properties and commands.
        var window = new NewConfigurationWindow
        {
            DataContext = this,
            Owner = Application.Current.MainWindow
        };

        window.ShowDialog();
    }

}

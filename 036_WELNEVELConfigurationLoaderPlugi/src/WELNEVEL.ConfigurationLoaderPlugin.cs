/*
 * Manages which configuration file is loaded into the shared properties manager, saves it back,
 * and keeps a recent-file list of menu items whose headers are file paths. The host must call
 * OnImportsSatisfied before Initialized: the first resolves services from the provider and, for
 * Desktop and Integration applications, registers the Ctrl+O and Ctrl+S shortcuts, and the second
 * wires the ribbon buttons to open, save, new and reload. Apart from LoadEmptyConfiguration, loads
 * go through LoadPropertiesFromFile and saves through SaveToFile. Each of these paths updates the
 * saved flag, the current file name, the saver notification and the window title together. The
 * recent list can be exported and restored as a JSON string array.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WPFAppCommonClasses.Converters;
using WELNEVEL.ConfigurationLoaderPlugin.MenuItems;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.JsonExtensions;
using Microsoft.Win32;
using Newtonsoft.Json;
using WELNEVEL.GisCore.ScrutorInterfaces;
using System.Collections.ObjectModel;
using WELNEVEL.GisCore.PluginInterfaces;
using System.Windows.Input;
using System.Collections.Generic;
using TelerikUtils.PredefinedDialogs;

namespace WELNEVEL.ConfigurationLoaderPlugin;

public class ConfigurationLoaderViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private IServiceProvider _serviceProvider;
    private ILogger<ConfigurationLoaderViewModel> _logger;

    /// <summary>
    /// These are relative paths, so StreamReader resolves them against the process's current
    /// directory.
    /// </summary>
    private const string EmptyConfigurationPath = "Configurations/empty.izsn";
    private const string DefaultConfigurationPath = "Configurations/default.izsn";
    private IControlManager _controlManager;

    private ICommonPropertiesManager _propertiesManager;
    private ICommonPropertiesSaver _propertiesSaver;
    private IGisMainForm _gisMainForm;

    /// <summary>
    /// Path of the configuration last loaded or saved. Ctrl+S writes back to it unless it is blank
    /// or the empty template.
    /// </summary>
    private string _curentPropertiesName;

    /// <summary>
    /// Loads and saves here assign the field directly, which changes the value without raising
    /// PropertyChanged; only the property setter raises it.
    /// </summary>
    private bool _propertiesSaved = true;
    public bool PropertiesSaved
    {
        get => _propertiesSaved; 
        set
        {
            _propertiesSaved = value;
            PropertyChangedExtensions.Raise(PropertyChanged, () => PropertiesSaved);
        }
    }

    /// <summary>
    /// Recent-file menu items, newest first, each with the file path as Header and confFile_Click
    /// attached. The load and save paths trim the list to five entries.
    /// </summary>
    private ObservableCollection<RadMenuItem> _configurationsCollection = new ObservableCollection<RadMenuItem>();
    public ObservableCollection<RadMenuItem> ConfigurationsCollection => _configurationsCollection;

    private ICommand _loadConfigurationFromFile = null;
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Drives the reload button's visibility and enablement. It is set on every successful
    /// LoadPropertiesFromFile, including loads that are not recorded, such as New or the default
    /// template.
    /// </summary>
    private string _lastConfiguration;
    public string LastConfiguration
    {
        get => _lastConfiguration;
        set
        {
            _lastConfiguration = value;
            PropertyChangedExtensions.Raise(PropertyChanged, () => LastConfiguration);
        }
    }

    private ConfigurationLoaderPluginProperties _properties;

    /// <summary>
    /// Created on first access and reused afterwards. It executes a recorded load, which updates
    /// the recent list, and can execute only for a non-blank string; the selector window passes a
    /// menu item's Header as that string.
    /// </summary>
    public ICommand LoadConfigurationFromFile
    {
        get
        {
            if (this._loadConfigurationFromFile == null)
            {
                this._loadConfigurationFromFile = new RelayCommand(
                    p => LoadPropertiesFromFile(p as string, true),
                    p => !string.IsNullOrWhiteSpace(p as string));
            }
            return this._loadConfigurationFromFile;
        }
    }


    public ConfigurationLoaderViewModel(IServiceProvider serviceProvider, ILogger<ConfigurationLoaderViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    /// <summary>
    /// Relies on OnImportsSatisfied having run first, because SetPropertiesControls reads the
    /// services that method resolves.
    /// </summary>
    public void Initialized()
    {
        SetPropertiesControls();
    }

    /// <summary>
    /// Any service the provider lacks stays null, and most later calls skip it through
    /// null-conditional access.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _controlManager = _serviceProvider?.GetService<IControlManager>();
        _propertiesManager = _serviceProvider?.GetService<ICommonPropertiesManager>();
        _propertiesSaver = _serviceProvider?.GetService<ICommonPropertiesSaver>();
        _gisMainForm = _serviceProvider?.GetService<IGisMainForm>();
        _properties = _serviceProvider?.GetService<ConfigurationLoaderPluginProperties>();
        var shortcutManager = _serviceProvider?.GetService<IShortcutManager>();

        if (_controlManager?.ApplicationType == ApplicationType.Desktop
            || _controlManager?.ApplicationType == ApplicationType.Integration)
        {
            shortcutManager?.RegisterShortcut(Key.O, ModifierKeys.Control, () => OpenFileProperties(),
                "Otevřít konfiguraci", 0);

            shortcutManager?.RegisterShortcut(Key.S, ModifierKeys.Control, () =>
            {
                // When the current name is the empty template or blank, Ctrl+S opens the save-as
                // dialog instead of writing to that path. Any other name is rewritten in place,
                // encrypted when it ends in .izsx or .izsxn.
                if (_curentPropertiesName == EmptyConfigurationPath)
                {
                    SaveCurrentPropertiesToFile();
                }
                else
                {
                    try
                    {
                        if (String.IsNullOrWhiteSpace(_curentPropertiesName))
                        {
                            SaveCurrentPropertiesToFile();
                        }
                        else
                        {
                            SaveToFile(_curentPropertiesName,
                                _curentPropertiesName.EndsWith(".izsx") || _curentPropertiesName.EndsWith(".izsxn"));
                        }
                    }
                    catch (Exception e)
                    {
                        _logger?.LogError(e, e.Message);
                    }
                }
            }, "Uložit konfiguraci", 1);
        }
    }

    /// <summary>
    /// For any non-Desktop application type, the configuration tab's visibility follows
    /// ShowConfigTabInOperator through a binding; Desktop always shows the tab.
    /// </summary>
    private void SetPropertiesControls()
    {
        if (_controlManager.ApplicationType != ApplicationType.Desktop)
        {
            var configurationTab = _controlManager.GetMenuControl(typeof(ConfigurationRibbonTab)) as ConfigurationRibbonTab;
            configurationTab?.Control.SetBinding(UIElement.VisibilityProperty, new Binding
            {
                Source = _properties,
                Path = new PropertyPath(nameof(_properties.ShowConfigTabInOperator)),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Mode = BindingMode.TwoWay,
                Converter = new BooleanToVisibilityConverter()
            });
        }
        else
        {
            var configurationTab = _controlManager.GetMenuControl(typeof(ConfigurationRibbonTab)) as ConfigurationRibbonTab;
            if (configurationTab != null)
            {
                configurationTab.Control.Visibility = Visibility.Visible;
            }
        }


        if (_controlManager?.GetMenuControl(typeof(PropertiesFileRibbonSplitButton)) is PropertiesFileRibbonSplitButton propertiesFileRibbonGroup)
        {
            if (propertiesFileRibbonGroup.SaveRibbonButton != null)
            {
                // The ribbon's save button always goes through the save-as dialog, never the
                // current file name.
                propertiesFileRibbonGroup.SaveRibbonButton.Command = new RelayCommand(
                    param => SaveCurrentPropertiesToFile());
            }

            if (propertiesFileRibbonGroup.LoadRibbonButton != null)
            {
                propertiesFileRibbonGroup.LoadRibbonButton.Command = new RelayCommand(
                    param => OpenFileProperties());

                // The drop-down's items are the recent-file menu items themselves, so clicking one
                // is handled by confFile_Click.
                var listBoxSource = new RadContextMenu();
                listBoxSource.SetBinding(System.Windows.Controls.ItemsControl.ItemsSourceProperty,
                    new Binding("ConfigurationsCollection")
                    {
                        Source = this,
                        Mode = BindingMode.OneWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    });
                propertiesFileRibbonGroup.LoadRibbonButton.DropDownContent = listBoxSource;
            }
        }




        // New loads the empty template without recording it in the recent list, but it still sets
        // LastConfiguration.
        var radRibbonButton = _controlManager?.GetMenuControl(typeof(NewPropertiesRibbonButton)).Control as RadRibbonButton;
        if (radRibbonButton != null)
            radRibbonButton.Command = new RelayCommand(
                param => LoadPropertiesFromFile(EmptyConfigurationPath, false));

        var loadPropertiesRibbonButton =
            _controlManager?.GetMenuControl(typeof(ReloadConfigurationRibbonButton)).Control as RadRibbonButton;
        if (loadPropertiesRibbonButton != null)
        {
            // Reload repeats the last load without reordering the recent list. The button is
            // disabled, and the converter hides it, while LastConfiguration is blank.
            loadPropertiesRibbonButton.Command = new RelayCommand(
                o => LoadPropertiesFromFile(LastConfiguration, false),
                o => !string.IsNullOrWhiteSpace(LastConfiguration));
            loadPropertiesRibbonButton.SetBinding(UIElement.VisibilityProperty,
                new Binding("LastConfiguration")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new NullOrWhiteSpaceToVisibility()
                });
        }
    }


    /// <summary>
    /// Returns true when the user picked a file, whether or not loading it then succeeds.
    /// LoadEmptyConfiguration uses this result to decide whether to close the selector.
    /// </summary>
    private bool OpenFileProperties()
    {
        var dlg = new OpenFileDialog
        {
            Filter =
                "Konfigurace (*.izsn)|*.izsn|" +
                "Zašifrované konfigurace (*.izsxn)|*.izsxn|" +
                "Všechny soubory (*.*)|*.*"
        };
        if (dlg.ShowDialog() != true)
        {
            return false;
        }

        LoadPropertiesFromFile(dlg.FileName, true);

        return true;
    }


    /// <summary>
    /// With save true, the file must exist and is moved to the front of the recent list. With save
    /// false (new, reload, default) the list is left alone, and a missing file makes StreamReader
    /// throw; that error is caught below and shown.
    /// </summary>
    private void LoadPropertiesFromFile(string fileName, bool save)
    {
        _logger?.LogInformation("+ Load config file:" + fileName);

        // Null or empty names warn and return before anything changes, so the current
        // configuration and title stay as they were.
        if (string.IsNullOrEmpty(fileName))
        {
            RadWindowHelper.ShowWarningMB("Soubor má nevalidní jméno", "Načtení konfigurace");
            return;
        }

        try
        {
            if (save)
            {
                RadMenuItem propertiesItem = _configurationsCollection.FirstOrDefault(p => Equals(p.Header, fileName));
                // A missing file triggers a warning and its entry is removed from the recent list,
                // so clicking a stale entry also removes it.
                if (!File.Exists(fileName))
                {
                    RadWindowHelper.ShowWarningMB("Soubor neexistuje", "Načtení konfigurace");

                    if (propertiesItem != null)
                    {
                        _configurationsCollection.Remove(propertiesItem);
                    }

                    return;
                }

                if (propertiesItem == null)
                {
                    propertiesItem = new RadMenuItem
                    {
                        Header = fileName                        
                    };
                    propertiesItem.Click += confFile_Click;
                    _configurationsCollection.Add(propertiesItem);
                }

                // Moving the entry to index 0 keeps the newest first. Example: with five entries,
                // a new file is added at index 5 and moved to 0, and the count of six then removes
                // the last entry, which is the oldest.
                if (_configurationsCollection.Count > 1 && _configurationsCollection.IndexOf(propertiesItem) != 0)
                {
                    _configurationsCollection.Move(_configurationsCollection.IndexOf(propertiesItem), 0);
                }

                if (_configurationsCollection.Count > 5)
                {
                    _configurationsCollection.RemoveAt(_configurationsCollection.Count - 1);
                }
            }

            using var sr = new StreamReader(fileName);

            var properties = sr.ReadToEnd();
            properties = Optimize(properties);
            // Encryption is decided by the file extension alone.
            bool isEncrypted = fileName.EndsWith(".izsx") || fileName.EndsWith(".izsxn");

            _propertiesManager?.LoadDisplayedProperties(properties,
                new LayerContractResolver(), isEncrypted);

            // These steps run only after the manager has accepted the text. An exception while
            // reading or loading skips them and keeps the previous name, saved state and title.
            _propertiesSaved = true;
            _curentPropertiesName = fileName;
            if (_propertiesSaver is not null)
            {
                _propertiesSaver.InvokePropertiesStateChanged(_curentPropertiesName);
            }

            SetRibbonTitle();
            LastConfiguration = fileName;
        }
        catch (Exception e)
        {
            _logger?.LogError(e, e.Message);
            RadWindowHelper.ShowErrorMB(e.Message, "Načtení konfigurace");
        }
    }

    /// <summary>
    /// Updates the recent list, asks the properties manager to serialize, writes the text and marks
    /// the configuration saved. Exceptions propagate, and both callers catch them.
    /// </summary>
    private void SaveToFile(string name, bool encrypt = false)
    {
        // old legacy extensions
        if (Path.GetExtension(name) == ".izs")
        {
            // For example, report.izs becomes report.izsn and report.izsx becomes report.izsxn.
            name = Path.ChangeExtension(name, ".izsn");
        }
        if (Path.GetExtension(name) == ".izsx")
        {
            name = Path.ChangeExtension(name, ".izsxn");
        }

        // Uses the same recent-list rules as LoadPropertiesFromFile: reuse or add the entry, move
        // it to the front and trim to five. This happens before serialization, so the entry is
        // present even when the manager returns null.
        RadMenuItem propertiesItem = _configurationsCollection.FirstOrDefault(p => p.Header?.Equals(name) == true);
        if (propertiesItem == null)
        {
            propertiesItem = new RadMenuItem
            {
                Header = name
            };
            propertiesItem.Click += confFile_Click;
            _configurationsCollection.Add(propertiesItem);
        }

        if (_configurationsCollection.Count > 1 && _configurationsCollection.IndexOf(propertiesItem) != 0)
        {
            _configurationsCollection.Move(_configurationsCollection.IndexOf(propertiesItem), 0);
        }

        if (_configurationsCollection.Count > 5)
        {
            _configurationsCollection.RemoveAt(_configurationsCollection.Count - 1);
        }


        _propertiesManager?.PreparePropertiesForSave();

        // The manager reports a failed serialization itself and returns null; the target file is
        // then left untouched. Otherwise the writer creates or truncates it.
        string properties = _propertiesManager?.SaveDisplayedProperties(new LayerContractResolver(), encrypt);
        if (properties == null)
        {
            return;
        }
        properties = Optimize(properties ?? string.Empty);
        // The using declaration disposes the writer when the method returns, after the title
        // update below.
        using var sw = new StreamWriter(name);
        sw.Write(properties);

        _propertiesSaved = true;
        _curentPropertiesName = name;
        _propertiesSaver?.InvokePropertiesStateChanged(_curentPropertiesName);
        SetRibbonTitle();
    }

    /// <summary>
    /// Save-as path. Only a chosen name ending in .izsxn is saved encrypted, and any failure is
    /// logged and shown in an error box instead of propagating.
    /// </summary>
    private void SaveCurrentPropertiesToFile()
    {
        try
        {
            var dlg = new SaveFileDialog
            {
                Filter =
                    "Konfigurace (*.izsn)|*.izsn|" + 
                    "Šifrovaná konfigurace (*.izsxn)|*.izsxn"
            };
            if (dlg.ShowDialog() == true)
            {
                SaveToFile(dlg.FileName, dlg.FileName.EndsWith(".izsxn"));
            }
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, ex.Message);
            RadWindowHelper.ShowErrorMB(ex.Message, "Uložení konfigurace");
        }
    }

    /// <summary>
    /// Returns false only when the user picks Cancel. Yes runs the save-as dialog and No skips
    /// saving, and both then return true; nothing is asked when the configuration is marked saved.
    /// </summary>
    public bool SaveActualConfiguration()
    {
        if (!_propertiesSaved)
        {
            var result = System.Windows.MessageBox.Show(
                "Chcete uložit stávající konfiguraci?", 
                "Neuložená konfigurace",
                System.Windows.MessageBoxButton.YesNoCancel, 
                System.Windows.MessageBoxImage.Question);

            switch (result)
            {
                case System.Windows.MessageBoxResult.Yes:
                    SaveCurrentPropertiesToFile();
                    break;

                case System.Windows.MessageBoxResult.Cancel:
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Examples: a.izsn saved gives "a.izsn"; a.izsn unsaved gives "a.izsn - Neuloženo"; a blank
    /// name unsaved gives "Neuloženo".
    /// </summary>
    public void SetRibbonTitle()
    {
        string title = _curentPropertiesName;

        if (!string.IsNullOrWhiteSpace(_curentPropertiesName) && !_propertiesSaved)
        {
            title += " - ";
        }

        if (!_propertiesSaved)
        {
            title += "Neuloženo";
        }

        _gisMainForm?.SetTitle(title);
    }

    /// <summary>
    /// Produces a JSON array of the headers, newest first, such as ["a.izsn","b.izsn"].
    /// SetConfiguration reads the same shape.
    /// </summary>
    public string GetSerializedConfiguration()
    {
        return JsonConvert.SerializeObject(ConfigurationsCollection.Select(p => p.Header));
    }


    /// <summary>
    /// Reads the empty template directly rather than through LoadPropertiesFromFile, so
    /// LastConfiguration and the recent list are untouched. If the list has entries, a modal
    /// selector owned by the main window then offers them. Failures are only logged.
    /// </summary>
    public void LoadEmptyConfiguration()
    {
        try
        {
            using var sr = new StreamReader(EmptyConfigurationPath);

            _propertiesManager?.LoadDisplayedProperties(sr.ReadToEnd(),
                new LayerContractResolver());

            _propertiesSaved = true;
            _curentPropertiesName = EmptyConfigurationPath;
            _propertiesSaver?.InvokePropertiesStateChanged(_curentPropertiesName);
            SetRibbonTitle();
            if (_configurationsCollection != null && _configurationsCollection.Count > 0)
            {
                var selector = new ConfigurationSelectorWindow(this)
                {
                    DataContext = this,
                    Owner = (System.Windows.Window)System.Windows.Application.Current.MainWindow
                };
                // The selector closes only after a file was picked in the dialog and the window
                // allows closing. Cancelling the dialog leaves the selector open.
                selector.LoadOtherButton.Command = new RelayCommand(p =>
                {
                    if (OpenFileProperties() && selector.CanClose)
                    {
                        selector.Close();
                    }
                });
                selector.ShowDialog();
            }
        }
        catch (Exception e)
        {
            _logger?.LogError(e.Message);
        }
    }

    /// <summary>
    /// Loads the default template. It is not recorded in the recent list, but it does set
    /// LastConfiguration.
    /// </summary>
    public void LoadDefaultConfiguration()
    {
        LoadPropertiesFromFile(DefaultConfigurationPath, false);
    }

    /// <summary>
    /// Expects a JSON array of strings, such as GetSerializedConfiguration produces. Malformed JSON
    /// is only logged, and the list stays unchanged.
    /// </summary>
    public void SetConfiguration(string configuration)
    {
        try
        {
            var array = JsonConvert.DeserializeObject<List<string>>(configuration);
            SetConfigurationCollection(array);
        }
        catch (Exception e)
        {
            _logger?.LogError(e.Message);
        }
    }

    /// <summary>
    /// Appends entries in the given order without removing duplicates or applying the five-entry
    /// cap. A null list does nothing.
    /// </summary>
    public void SetConfigurationCollection(List<string> collection)
    {
        if (collection != null)
        {
            collection.ForEach(p =>
            {
                var newConf = new RadMenuItem
                {
                    Header = p
                };
                newConf.Click += confFile_Click;
                _configurationsCollection.Add(newConf);
            });
        }
    }

    /// <summary>
    /// Lets callers set the current name and the saved state, with the matching notification and
    /// title, without writing a file here.
    /// </summary>
    public void SetSaved(string configurationName)
    {
        _propertiesSaved = true;
        _curentPropertiesName = configurationName;
        _propertiesSaver?.InvokePropertiesStateChanged(_curentPropertiesName);
        SetRibbonTitle();

    }
    
    /// <summary>
    /// Opening a recent item is a recorded load, so the item moves to the front of the list.
    /// </summary>
    private void confFile_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
    {
        if (sender is not RadMenuItem confFile)
        {
            return;
        }

        string name = confFile.Header.ToString();
        LoadPropertiesFromFile(name, true);
    }

    /// <summary>
    /// Returns its input unchanged. Both load and save pass their text through it.
    /// </summary>
    public static string Optimize(string properties)
    {
        return properties;
    }
}

/*
 * Admin-side state and commands for editing the list of directions held in the direction info
 * plugin's shared properties. OnImportsSatisfied resolves the collaborators, and Initialized then
 * binds the configuration window and tab to this object and starts listening for changes. Commands
 * let the bound views rename or remove a direction, or push its activity setting to all map
 * contexts and bookmarks. The two CreateDirectionInfo overloads build a direction from a REST
 * layer or an SQL table and append it to the shared list. Collection changes, and changes to item
 * properties not marked JsonIgnore, are reported to the optional properties saver.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Net;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using WELNEVEL.AdminDirectionInfoPlugin.Windows;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.DirectionInfoPlugin;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.DirectionInfoPlugin.Models.Enums;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.AdminDirectionInfoPlugin;

public class AdminDirectionInfoViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    public DirectionInfoPluginProperties Properties
    {
        get { return _properties; }
    }

    #region Private atributes

    private AdminDirectionInfoPluginProperties _adminProperties = null!;
    private ConfigurationWindow _configurationWindow = null!;
    private DirectoryConfigurationTab _directoryConfigurationTab = null!;
    private DirectionInfoPluginProperties _properties = null!;
    private ICommonPropertiesSaver? _commonPropertiesSaver;
    private IMapBookmark _mapBookmark = null!;
    private IServiceProvider _serviceProvider = null!;
    private RelayCommand _removeDirectoryCmd = null!;
    private RelayCommand _renameCmd = null!;
    private ICommand _rewriteDirectionToContextCmd = null!;
    private RelayCommand _showRenameWindowCmd = null!;
    private Direction? _selectedDirection;
    private ILogger<AdminDirectionInfoViewModel> _logger = null!;
    private RenameWindow _renameWindow = null!;

    #endregion

    #region construct and binding model

    /// <summary>
    /// Setting it raises PropertyChanged so bindings refresh. ShowRenameWindowCmd sets it so
    /// RenameCmd later knows which direction to rename.
    /// </summary>
    public Direction? SelectedDirection
    {
        get => _selectedDirection;
        set
        {
            _selectedDirection = value;
            PropertyChanged.Raise(() => SelectedDirection);
        }
    }

    /// <summary>
    /// Opens the rename dialog only when the parameter is a Direction. The dialog is owned by the
    /// window that hosts the configuration control, and ShowDialog blocks until it closes.
    /// </summary>
    public ICommand ShowRenameWindowCmd => _showRenameWindowCmd ??= new RelayCommand(p =>
    {
        string? displayName = null;

        if (p is Direction direction)
        {
            SelectedDirection = direction;
            displayName = SelectedDirection.DisplayName;
        }

        if (displayName != null)
        {
            _renameWindow = new RenameWindow(this, displayName)
            {
                Owner = Window.GetWindow(_configurationWindow)
            };
            _renameWindow.ShowDialog();
        }
    });

    /// <summary>
    /// Writes the entered text into the direction picked by ShowRenameWindowCmd. The can-execute
    /// check keeps the bound button disabled while the text is null or empty.
    /// </summary>
    public ICommand RenameCmd => _renameCmd ??= new RelayCommand(p =>
    {
        if (SelectedDirection != null)
        {
            SelectedDirection.DisplayName = (p as string)!;
        }
    }, p => !string.IsNullOrEmpty(p as string));

    /// <summary>
    /// Removing from the shared collection raises CollectionChanged, which reports the change to
    /// the properties saver.
    /// </summary>
    public ICommand RemoveDirectoryCmd => _removeDirectoryCmd ??= new RelayCommand(p =>
    {
        if (p is not Direction direction)
        {
            return;
        }

        _properties.Directions.Remove(direction);
    });

    /// <summary>
    /// After the user confirms, maps the direction's mode to the activity flag: Center gives true
    /// and Cursor gives false. Cursor wins if both are set, and neither leaves the flag null. The
    /// command is enabled only once the bookmark service is resolved.
    /// </summary>
    public ICommand RewriteDirectionToContextCmd => _rewriteDirectionToContextCmd ??= new RelayCommand(p =>
    {
        if (MessageBoxHelper.ShowQuestionMB(
            "Propsat nastavení aktivity do všech kontextů a záložek?",
            "Propsat nastavení")
        )
        {
            if (p is Direction direction)
            {
                bool? isNewActive = null;

                if (direction.Center)
                {
                    isNewActive = true;
                }

                if (direction.Cursor)
                {
                    isNewActive = false;
                }

                _mapBookmark.RewriteDirectionToAllContexts(direction.Uuid, isNewActive);
            }
        }
    }, o => _mapBookmark != null);

    public AdminDirectionInfoViewModel(
        IServiceProvider serviceProvider, 
        ILogger<AdminDirectionInfoViewModel> logger
    )
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    /// <summary>
    /// The saver is optional and stays null when it is not registered, which turns off change
    /// reporting in the handlers below.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _adminProperties = _serviceProvider.GetService<AdminDirectionInfoPluginProperties>()!;
        _configurationWindow = _serviceProvider.GetService<ConfigurationWindow>()!;
        _directoryConfigurationTab = _serviceProvider.GetService<DirectoryConfigurationTab>()!;
        _properties = _serviceProvider.GetService<DirectionInfoPluginProperties>()!;
        _commonPropertiesSaver = _serviceProvider.GetService<ICommonPropertiesSaver>();
        _mapBookmark = _serviceProvider.GetService<IMapBookmark>()!;
    }

    #endregion

    /// <summary>
    /// The windows get their data context first; then the handlers attach. CommonPropertiesUpdated
    /// re-attaches the view model to the current collection and its items.
    /// </summary>
    public void Initialized()
    {
        InicializeWindows();
        _properties.CommonPropertiesUpdated += OnCommonPropertiesUpdated;
        _properties.Directions.CollectionChanged += OnCollectionChanged;
        
    }

    private void InicializeWindows()
    {
        _configurationWindow.DataContext = this;
        _directoryConfigurationTab.DataContext = this;
        _configurationWindow.Content = _directoryConfigurationTab;
    }

    /// <summary>
    /// Attributes start with a "-" placeholder followed by the layer's attribute names, and the
    /// placeholder is preselected. For example, a list of A and B gives -, A, B with - selected,
    /// while a null list gives just -. Adding the direction raises CollectionChanged, which hooks
    /// the new item and reports the change.
    /// </summary>
    public void CreateDirectionInfo(string displayName, string url, List<string> list, string getTokenUrl, NetworkCredential credential)
    {
        var newdirection = new Direction(url, getTokenUrl, credential)
        {
            DisplayName = displayName,
            Attributes = new List<string>{"-"}
        };

        newdirection.Attributes.AddRange(list ?? new List<string>());
        
        if(newdirection.Attributes != null)
        {
            newdirection.SelectedAttribute = newdirection.Attributes.FirstOrDefault();
        }

        _properties.Directions.Add(newdirection);
    }
    
    /// <summary>
    /// Database-backed direction with an empty URL and no token URL or credentials. Its attribute
    /// list holds only the preselected "-" placeholder.
    /// </summary>
    public void CreateDirectionInfo(string displayName, string connectionString, string tableName, string xAttribute, string yAttribute, SqlDbType dbType, EpsgCodes dbEpsgCode)
    {
        var newdirection = new Direction(string.Empty, null, null)
        {
            DisplayName = displayName,
            Attributes = new List<string>{"-"},
            ConnectionString = connectionString,
            TableName = tableName,
            XAttribute = xAttribute,
            YAttribute = yAttribute,
            DbType = dbType,
            DBEpsgCode = dbEpsgCode
        };

        if(newdirection.Attributes != null)
        {
            newdirection.SelectedAttribute = newdirection.Attributes.FirstOrDefault();
        }

        _properties.Directions.Add(newdirection);
    }

    #region Plugin propert collection event part

    /// <summary>
    ///     This method hooks up all changing events
    /// </summary>
    private void OnCommonPropertiesUpdated()
    {
        _properties.Directions.CollectionChanged += OnCollectionChanged;
        // Hooks items already in the collection, since OnCollectionChanged only hooks items added
        // later.
        _properties.Directions.ForEach(d => d.PropertyChanged += OnItemPropertyChanged);
    }

    /// <summary>
    /// Any add, remove, move or reset is reported, but only added items get the item handler
    /// attached. With no saver, nothing is reported and new items are not hooked.
    /// </summary>
    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (_commonPropertiesSaver == null)
        {
            return;
        }

        _commonPropertiesSaver.PropertiesChanged();

        if (e.NewItems == null)
        {
            return;
        }

        foreach (INotifyPropertyChanged? item in e.NewItems)
        {
            item!.PropertyChanged += OnItemPropertyChanged;
        }
    }

    /// <summary>
    /// Looks up the changed property by reflection and skips those marked with Newtonsoft's
    /// JsonIgnore, because they are not serialized. Any other property change marks the properties
    /// as changed.
    /// </summary>
    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (_commonPropertiesSaver == null)
        {
            return;
        }

        if (sender!
                .GetType()
                .GetProperty(e.PropertyName!)!
                .GetCustomAttributes(typeof(JsonIgnoreAttribute), false).Length > 0)
        {
            return;
        }

        _commonPropertiesSaver.PropertiesChanged();
    }

    #endregion

    #region imports event

    public event PropertyChangedEventHandler? PropertyChanged;

    #endregion
}

/*
 * Saves named map contexts and restores them onto the live map view. A context records, for each
 * layer and graphics overlay, its opacity, its visibility, its sublayer state and its feature
 * filter. OnImportsSatisfied resolves the services, and Initialized must run after it to build the
 * sorted, filtered view and wire the ribbon drop-down, gallery, search box and menu commands.
 * Creating or editing a context opens a modal window whose OK button runs CreateContextImp or
 * SaveEditedImp; both snapshot the map through GetLayerProperties and can register a keyboard
 * shortcut that reapplies the context. Contexts is reloaded from the plugin properties when they
 * update, and written back to them before a save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.MapBookmarksPlugin.Graphics;
using WELNEVEL.MapBookmarksPlugin.MenuItems;
using WELNEVEL.MapBookmarksPlugin.Model;
using WELNEVEL.MapBookmarksPlugin.Windows;

namespace WELNEVEL.MapBookmarksPlugin;

public class ContextViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    /// <summary>
    /// Gallery item sizes picked by SetNormalAndMinimalizeSize; the big-font height replaces 35
    /// when the palette font size is above 12.
    /// </summary>
    private const double MiminalizeItemHeight = 35d;
    private const double MiminalizeItemHeightBigFont = 42d;
    private const double MiminalizeItemWidth = 166d;
    private const double NormalItemHeight = 100d;
    private const double NormalItemWidth = 100d;
    /// <summary>
    /// Loaded once in the constructor and given to the gallery in Initialized; the as cast leaves
    /// it null when the resource is not a DataTemplate.
    /// </summary>
    private readonly DataTemplate _itemDataTemplate;

    private readonly IServiceProvider _serviceProvider;

    private BookmarkViewModel _bookmarkViewModel;

    private CollectionViewSource _contextView;
    private IControlManager _controlManager;
    private ICommand _createCmd;
    private ICommand _editCmd;
    /// <summary>
    /// The context opened by EditImp; SaveEditedImp and EditShorcutBookmark write the dialog values
    /// back into it.
    /// </summary>
    private Context _edited;
    private IncidentType _incidentType;
    private bool _isDefault;
    private bool _isFromAdmin;
    private bool _isIncidentDefault;
    private bool _isMinimalized;
    private IMapPlugin _mapPlugin;
    private string _name;
    /// <summary>
    /// The dialog currently open for creating or editing; CreateCmd and SaveEditedImp close it once
    /// their work succeeds.
    /// </summary>
    private NewBookmarkWindow _newBookmarkWindow;

    private MapBookmarksPluginProperties _properties;
    private ICommand _removeCmd;
    private ICommand _reportCmd;
    private ContextRibbonDropDownButton _ribbonMenuControl;
    private ICommand _saveEditedCmd;
    /// <summary>
    /// Ids returned by the shortcut manager for context shortcuts, added and removed together with
    /// each RegisterShortcut and RemoveShortcut call; -1 is never stored.
    /// </summary>
    private readonly List<int> _shortcutIdList = new();
    private string _searchText;
    private Context _selected;
    private Color _selectedColor;
    private Key _shortcutKey;
    private IShortcutManager _shortcutManager;
    private ModifierKeys _shortcutModifier;
    private string _text;
    private MapBookmarksPlugin _plugin;
    private INotificationManager _notificationManager;

    public CollectionViewSource ContextView
    {
        get => _contextView;
        set
        {
            _contextView = value;
            PropertyChanged.Raise(() => ContextView);
        }
    }

    /// <summary>
    /// Closes the dialog only when CreateContextImp returns true. A taken shortcut returns false,
    /// which keeps the dialog open so another key can be chosen.
    /// </summary>
    public ICommand CreateCmd =>
        _createCmd ?? (_createCmd = new RelayCommand(o =>
                                                     {
                                                         if (CreateContextImp())
                                                         {
                                                             _newBookmarkWindow.Close();
                                                         }
                                                     }));

    /// <summary>
    /// Enabled only when the parameter is a Context and the application is the admin one, because
    /// IsFromAdmin is part of the can-execute check.
    /// </summary>
    public ICommand EditCmd =>
        _editCmd ?? (_editCmd = new RelayCommand(p =>
                                                 {
                                                     if (p is Context context)
                                                     {
                                                         EditImp(context);
                                                     }
                                                 }, p => p is Context && IsFromAdmin));

    public IncidentType IncidentType
    {
        get => _incidentType;
        set
        {
            _incidentType = value;
            PropertyChanged.Raise(() => IncidentType);
        }
    }

    public bool IsDefault
    {
        get => _isDefault;
        set
        {
            _isDefault = value;
            PropertyChanged.Raise(() => IsDefault);
        }
    }

    public bool IsFromAdmin
    {
        get => _isFromAdmin;
        set
        {
            _isFromAdmin = value;
            PropertyChanged.Raise(() => IsFromAdmin);
        }
    }

    public bool IsIncidentDefault
    {
        get => _isIncidentDefault;
        set
        {
            _isIncidentDefault = value;
            PropertyChanged.Raise(() => IsIncidentDefault);
        }
    }

    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            PropertyChanged.Raise(() => Name);
        }
    }

    public MapBookmarksPluginProperties Properties => _properties;

    /// <summary>
    /// Uses the same admin-only can-execute rule as EditCmd.
    /// </summary>
    public ICommand RemoveCmd =>
        _removeCmd ?? (_removeCmd = new RelayCommand(p =>
                                                     {
                                                         Remove(p as Context);
                                                     }, p => p is Context && IsFromAdmin));

    /// <summary>
    /// Opens the report window for the given context; any parameter that is not a Context is
    /// ignored.
    /// </summary>
    public ICommand ReportCmd =>
        _reportCmd ?? (_reportCmd = new RelayCommand(o =>
                                                     {
                                                         if (o is Context context)
                                                         {
                                                             ShowLayerPropertiesDialog(context);
                                                         }
                                                     }));

    /// <summary>
    /// Set in Initialized. It is closed when the main window loses focus, after a gallery selection
    /// is applied, and before each dialog opens.
    /// </summary>
    public RadRibbonDropDownButton RibbonDropDownButton { get; set; }

    public ICommand SaveEditedCmd =>
        _saveEditedCmd ?? (_saveEditedCmd = new RelayCommand(o =>
                                                             {
                                                                 SaveEditedImp();
                                                             }));

    public string SearchText
    {
        get => _searchText;
        set
        {
            _searchText = value;
            PropertyChanged.Raise(() => SearchText);
        }
    }

    public Context Selected
    {
        get => _selected;
        set
        {
            _selected = value;
            PropertyChanged.Raise(() => Selected);
        }
    }

    public Color SelectedColor
    {
        get => _selectedColor;
        set
        {
            _selectedColor = value;
            PropertyChanged.Raise(() => SelectedColor);
        }
    }

    public Key ShortcutKey
    {
        get => _shortcutKey;
        set
        {
            _shortcutKey = value;
            PropertyChanged.Raise(() => ShortcutKey);
        }
    }

    public ModifierKeys ShortcutModifier
    {
        get => _shortcutModifier;
        set
        {
            _shortcutModifier = value;
            PropertyChanged.Raise(() => ShortcutModifier);
        }
    }

    public string Text
    {
        get => _text;
        set
        {
            _text = value;
            PropertyChanged.Raise(() => Text);
        }
    }

    /// <summary>
    /// Publishes this instance through BookmarkProxy.StaticInstanceContext and subscribes to its
    /// own PropertyChanged, so search and selection changes are handled in one place. It also needs
    /// Application.Current.MainWindow to exist already, so that the drop-down can close when the
    /// window is deactivated.
    /// </summary>
    public ContextViewModel(IServiceProvider serviceProvider)
    {
        BookmarkProxy.StaticInstanceContext = this;
        ResourceDictionary dictionary = new()
        {
            Source = new Uri("/WELNEVEL.MapBookmarksPlugin;component/Graphics/ResourceDictionary.xaml",
                UriKind.Relative)
        };
        _itemDataTemplate = dictionary["ContextItemTemplate"] as DataTemplate;
        _serviceProvider = serviceProvider;

        PropertyChanged += BookmarkViewModel_PropertyChanged;
        Application.Current.MainWindow.Deactivated += MainWindow_Deactivated;
    }

    private void MainWindow_Deactivated(object sender, EventArgs e)
    {
        if (RibbonDropDownButton != null)
        {
            RibbonDropDownButton.IsOpen = false;
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Source collection of ContextView; PropertiesCommonPropertiesUpdated refills it, and
    /// PropertiesPrepareForSave copies it back into the properties.
    /// </summary>
    public ObservableCollection<Context> Contexts { get; set; } = new();

    /// <summary>
    /// Must run before Initialized and before any method that uses the map, shortcut or properties
    /// services. It hooks the property update and save events and fixes IsFromAdmin from the
    /// application type.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _controlManager = _serviceProvider.GetService<IControlManager>();
        _properties = _serviceProvider.GetService<MapBookmarksPluginProperties>();
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _shortcutManager = _serviceProvider.GetService<IShortcutManager>();
        _bookmarkViewModel = _serviceProvider.GetService<BookmarkViewModel>();
        _plugin = _serviceProvider.GetService<MapBookmarksPlugin>();
        _notificationManager = _serviceProvider.GetService<INotificationManager>();
        _properties.CommonPropertiesUpdated += PropertiesCommonPropertiesUpdated;
        _properties.PrepareForSave += PropertiesPrepareForSave;
        IsFromAdmin = _controlManager.ApplicationType == ApplicationType.Admin;
    }

    /// <summary>
    /// An overlay entry keeps only its id, opacity and visibility; overlays have no sublayers or
    /// filter.
    /// </summary>
    private void AddLayerProperties(GraphicsOverlay overlay, List<LayerProperties> layerProperties)
    {
        LayerProperties l = new()
        {
            Id = overlay.Id,
            Opacity = overlay.Opacity,
            Visibility = overlay.IsVisible
        };
        layerProperties.Add(l);
    }

    /// <summary>
    /// Adds one entry per layer, and recursion puts every group child after its parent in the list.
    /// A map image layer stores its sublayers twice: as a flat list with each sublayer's own state,
    /// and as the ids of the visible leaf sublayers. A feature layer also stores its definition
    /// expression as Where.
    /// </summary>
    private void AddLayerProperties(Layer layer, List<LayerProperties> layerProperties)
    {
        if (layer is GroupLayer groupLayer)
        {
            LayerProperties l2 = new()
            {
                Id = groupLayer.Id,
                Opacity = groupLayer.Opacity,
                Visibility = groupLayer.IsVisible
            };
            layerProperties.Add(l2);
            foreach (Layer childLayer in groupLayer.Layers)
            {
                AddLayerProperties(childLayer, layerProperties);
            }
        }
        else if (layer is ArcGISMapImageLayer arcGISMapImageLayer)
        {
            LayerProperties agsLp = new()
            {
                Id = layer.Id,
                Opacity = layer.Opacity,
                Visibility = layer.IsVisible,
                SubLayerList = []
            };
            foreach (ArcGISSublayer subLayer in arcGISMapImageLayer.Sublayers)
            {
                if (subLayer is ArcGISMapImageSublayer imageSub)
                {
                    BuildSubLayerFlatList(imageSub, agsLp.SubLayerList);
                }
            }
            // Example: sublayer 0 is a visible group with visible child 1 and hidden child 2, and
            // sublayer 3 is a hidden leaf; visibleIds ends as [1].
            var visibleIds = new List<long>();
            foreach (ArcGISSublayer subLayer in arcGISMapImageLayer.Sublayers)
            {
                if (subLayer is ArcGISMapImageSublayer imageSub)
                {
                    CollectVisibleLeafSubLayerIds(imageSub, visibleIds);
                }
            }
            // Null rather than an empty list when no leaf is visible. ApplyContext reads
            // SublayerIds only when SubLayerList is null, and a null value there leaves sublayer
            // visibility unchanged.
            agsLp.SublayerIds = visibleIds.Count > 0 ? visibleIds : null;
            layerProperties.Add(agsLp);
        }
        else if (layer is FeatureLayer featuredLayer)
        {
            LayerProperties lp = new()
            {
                Id = layer.Id,
                Opacity = layer.Opacity,
                Visibility = layer.IsVisible,
                Where = featuredLayer.DefinitionExpression
            };
            layerProperties.Add(lp);
        }
        else
        {
            LayerProperties l = new()
            {
                Id = layer.Id,
                Opacity = layer.Opacity,
                Visibility = layer.IsVisible
            };
            layerProperties.Add(l);
        }
    }

    /// <summary>
    /// Depth-first in pre-order, so each parent comes before its children; a child that is not an
    /// ArcGISMapImageSublayer is skipped along with its subtree.
    /// </summary>
    private void BuildSubLayerFlatList(ArcGISMapImageSublayer sub, List<SubLayerProperties> list)
    {
        list.Add(new SubLayerProperties
        {
            Id = sub.Id,
            Visibility = sub.IsVisible,
            Opacity = sub.Opacity
        });
        foreach (ArcGISSublayer child in sub.Sublayers)
        {
            if (child is ArcGISMapImageSublayer childImage)
            {
                BuildSubLayerFlatList(childImage, list);
            }
        }
    }

    /// <summary>
    /// A leaf is a sublayer with no sublayers, and only leaves are collected. Parent visibility is
    /// not checked, so a visible leaf under a hidden group is still added.
    /// </summary>
    private void CollectVisibleLeafSubLayerIds(ArcGISMapImageSublayer sub, List<long> ids)
    {
        if (sub.Sublayers.Count == 0)
        {
            if (sub.IsVisible)
            {
                ids.Add(sub.Id);
            }
            return;
        }
        foreach (ArcGISSublayer child in sub.Sublayers)
        {
            if (child is ArcGISMapImageSublayer childImage)
            {
                CollectVisibleLeafSubLayerIds(childImage, ids);
            }
        }
    }

    /// <summary>
    /// A null context does nothing. Otherwise the layer state is applied first and then the plugin
    /// is told which context id was loaded.
    /// </summary>
    private void ApplyContext(Context context)
    {
        if (context != null)
        {
            ApplyContext(context.LayerProperties);
            _plugin.InvokeContextLoaded(context.Id);
        }
    }

    /// <summary>
    /// Entries are matched by id. Entries with no matching layer or overlay are ignored, and a
    /// layer or overlay with no entry keeps its current state.
    /// </summary>
    private void ApplyContext(List<LayerProperties> layerProperties)
    {
        foreach (Layer layer in _mapPlugin.MapView.Map.AllLayers)
        {
            ApplyContext(layer, layerProperties);
        }

        foreach (GraphicsOverlay overlay in _mapPlugin.MapView.GraphicsOverlays)
        {
            ApplyContext(overlay, layerProperties);
        }
    }

    private void ApplyContext(GraphicsOverlay overlay, List<LayerProperties> layerProperties)
    {
        // If several entries share an id, the first one wins here, while sublayer matching in
        // ApplySubLayerFlatList takes the last one.
        LayerProperties layerProps = layerProperties.FirstOrDefault(lp => lp.Id == overlay.Id);
        if (layerProps != null)
        {
            overlay.Opacity = layerProps.Opacity;
            overlay.IsVisible = layerProps.Visibility;
        }
    }

    /// <summary>
    /// Restores opacity and visibility. For a map image layer the flat sublayer list is preferred,
    /// with the visible-id set as the fallback. For a feature layer, Where replaces the definition
    /// expression even when it is null.
    /// </summary>
    private void ApplyContext(Layer layer, List<LayerProperties> layerProperties)
    {
        LayerProperties layerProps = layerProperties.FirstOrDefault(lp => lp.Id == layer.Id);
        if (layerProps != null)
        {
            layer.Opacity = layerProps.Opacity;
            layer.IsVisible = layerProps.Visibility;
            if (layer is ArcGISMapImageLayer mapLayer)
            {
                if (layerProps.SubLayerList != null)
                {
                    foreach (ArcGISSublayer subLayer in mapLayer.Sublayers)
                    {
                        if (subLayer is ArcGISMapImageSublayer imageSub)
                        {
                            ApplySubLayerFlatList(imageSub, layerProps.SubLayerList);
                        }
                    }
                }
                else if (layerProps.SublayerIds != null)
                {
                    ApplySubLayerVisibilityByIds(mapLayer, layerProps.SublayerIds);
                }
            }
            if (layer is FeatureLayer featuredLayer)
            {
                featuredLayer.DefinitionExpression = layerProps.Where;
            }
        }
        // Children of a group are visited even when the group had no entry, so saved children are
        // restored under an unsaved group.
        if (layer is GroupLayer groupLayer)
        {
            foreach (Layer childLayer in groupLayer.Layers)
            {
                ApplyContext(childLayer, layerProperties);
            }
        }
    }

    /// <summary>
    /// Matches by id with LastOrDefault. The opacity is set only when one was stored, and sublayers
    /// missing from the list keep their state, while recursion still reaches their children.
    /// </summary>
    private void ApplySubLayerFlatList(ArcGISMapImageSublayer sub, IList<SubLayerProperties> list)
    {
        SubLayerProperties subLayerProps = list
            .LastOrDefault(x => x.Id == sub.Id);

        if (subLayerProps != null)
        {
            sub.IsVisible = subLayerProps.Visibility;

            if (subLayerProps.Opacity.HasValue)
            {
                sub.Opacity = subLayerProps.Opacity.Value;
            }
        }

        foreach (var child in sub.Sublayers)
        {
            if (child is ArcGISMapImageSublayer childMapImage)
            {
                ApplySubLayerFlatList(childMapImage, list);
            }
        }
    }

    /// <summary>
    /// Every sublayer at every depth, group or leaf, is set visible exactly when its id is in the
    /// set, and all others are hidden.
    /// </summary>
    private void ApplySubLayerVisibilityByIds(ArcGISMapImageLayer layer, List<long> ids)
    {
        // Built once here and passed down through the recursion, so each lookup is a hash check
        // instead of a list scan.
        var idSet = new HashSet<long>(ids);
        foreach (ArcGISSublayer sub in layer.Sublayers)
        {
            sub.IsVisible = idSet.Contains(sub.Id);
            if (sub is ArcGISMapImageSublayer childImage)
            {
                ApplySubLayerVisibilityByIds(childImage, idSet);
            }
        }
    }

    private void ApplySubLayerVisibilityByIds(ArcGISMapImageSublayer sub, HashSet<long> ids)
    {
        sub.IsVisible = ids.Contains(sub.Id);
        foreach (ArcGISSublayer child in sub.Sublayers)
        {
            if (child is ArcGISMapImageSublayer childImage)
            {
                ApplySubLayerVisibilityByIds(childImage, ids);
            }
        }
    }

    /// <summary>
    /// Handler for this object's own PropertyChanged, subscribed in the constructor.
    /// </summary>
    private void BookmarkViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // The filter reads SearchText, so the view is filtered again whenever the text changes.
        if (e.PropertyName == "SearchText") ContextView?.View?.Refresh();
        // Selected is fed by the gallery's two-way binding. A selection is applied only while the
        // drop-down is open, and it sets _userChangedContext so that ApplyContext(long, long)
        // skips the same incident.
        if (e.PropertyName == "Selected" && Selected != null)
        {
            if (!RibbonDropDownButton.IsOpen)
            {
                return;
            }

            ApplyContext(Selected);
            RibbonDropDownButton.IsOpen = false;
            _userChangedContext = true;
        }
    }

    /// <summary>
    /// Every item passes while the search text is blank; otherwise a Context passes when its name
    /// holds the text. Matching is by upper-cased substring.
    /// </summary>
    private void ContextViewOnFilter(object sender, FilterEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(SearchText))
        {
            e.Accepted = true;
            return;
        }
        var item = e.Item as Context;
        // Example: search text "les" matches a context named "Lesy", because both sides are
        // upper-cased before the substring test.
        e.Accepted = item != null && item.Name.ToUpper().Contains(SearchText.ToUpper());
    }

    /// <summary>
    /// Returns false only when the chosen shortcut is already taken, and then no context is changed
    /// or added. Creating, overwriting and declining the overwrite all return true so the dialog
    /// closes.
    /// </summary>
    private bool CreateContextImp()
    {
        // Names are compared exactly and case-sensitively, so names that differ only in case
        // become separate contexts.
        Context context = Contexts.FirstOrDefault(b => b.Name == Name);
        if (context != null)
        {
            if (MessageBoxHelper.ShowQuestionMB(
                "Kontext s názvem " + Name + " již existuje.\nChcete přepsat stavající?",
                "Vytvoření kontextu"))
            {
                if (ShortcutKey != Key.None)
                {
                    // The new shortcut is registered before the old one is removed, so a failed
                    // registration leaves the existing binding in place. The lambda captures this
                    // context instance.
                    int id = _shortcutManager.RegisterShortcut(ShortcutKey, ShortcutModifier,
                        () =>
                        {
                            ApplyContext(context);
                        }, Name, 100);
                    if (id == -1)
                    {
                        MessageBoxHelper.ShowWarningMB(
                            "Klávesová zkratka je již použita",
                            "Klávesová zkratka");
                        return false;
                    }
                    // -1 marks a context that has no shortcut.
                    if (context.ShortcutId != -1)
                    {
                        _shortcutManager.RemoveShortcut(context.ShortcutId);
                        _shortcutIdList.Remove(context.ShortcutId);
                    }
                    context.ShortcutId = id;
                    _shortcutIdList.Add(id);
                }
                else if (context.ShortcutId != -1)
                {
                    _shortcutManager.RemoveShortcut(context.ShortcutId);
                    _shortcutIdList.Remove(context.ShortcutId);
                }
                // Overwriting keeps the existing Id and background brush; the selected colour is
                // not used. It takes the shortcut, text, incident type and a fresh snapshot of the
                // map.
                context.ShortcutModifier = ShortcutModifier;
                context.ShorcutKey = ShortcutKey;
                context.LayerProperties = GetLayerProperties();
                context.Text = Text;
                context.IncidentType = IncidentType;
            }
            else
            {
                // Declining clears Name and returns true, so the dialog closes and nothing is
                // changed.
                Name = null;
                return true;
            }

            // May ask whether to move the default flags to this context.
            SaveIsDefault(context);
        }
        else
        {
            context = new Context
            {
                ShortcutModifier = ShortcutModifier,
                ShorcutKey = ShortcutKey,
                Name = Name,
                Text = Text,
                BackgroundBrush = new SolidColorBrush(SelectedColor),
                IncidentType = IncidentType
            };
            context.LayerProperties = GetLayerProperties();
            if (ShortcutKey != Key.None)
            {
                context.ShortcutId = _shortcutManager.RegisterShortcut(ShortcutKey, ShortcutModifier,
                    () =>
                    {
                        ApplyContext(context);
                    }, Name, 100);
                // On failure it returns before Contexts.Add, so the new context is dropped.
                if (context.ShortcutId == -1)
                {
                    MessageBoxHelper.ShowWarningMB(
                        "Klávesová zkratka je již použita",
                        "Klávesová zkratka");
                    return false;
                }
                _shortcutIdList.Add(context.ShortcutId);
            }

            // Runs before the Add, so the Contexts.Any checks inside SaveIsDefault look only at
            // the existing contexts.
            SaveIsDefault(context);
            Contexts.Add(context);
        }
        // An indeterminate toggle (IsChecked null) is stored as not minimalized.
        _properties.IsMinimalizedContext = _ribbonMenuControl.MinimalizeStyleToogleButton.IsChecked.HasValue &&
            _ribbonMenuControl.MinimalizeStyleToogleButton.IsChecked.Value;

        _ribbonMenuControl.RibbonGallery.Items.Refresh();
        Name = null;
        return true;
    }

    /// <summary>
    /// Copies the context into the dialog properties and remembers it as _edited; a missing brush
    /// shows as Transparent. ShowDialog blocks until SaveEditedImp closes the window or the user
    /// dismisses it.
    /// </summary>
    private void EditImp(Context context)
    {
        Name = context.Name;
        Text = context.Text;
        SelectedColor = context.BackgroundBrush != null
            ? context.BackgroundBrush.Color
            : Colors.Transparent;
        IsDefault = context.IsDefault;
        IsIncidentDefault = context.IsIncidentDefault;
        ShortcutKey = context.ShorcutKey;
        ShortcutModifier = context.ShortcutModifier;
        IncidentType = context.IncidentType;
        _edited = context;
        _newBookmarkWindow = new NewBookmarkWindow
        {
            Owner = Window.GetWindow(_ribbonMenuControl.Control),
            DataContext = this,
            Header = "Editace kontext",
            OkButton =
            {
                Command = SaveEditedCmd
            },
            BookmarkContextsPanel =
            {
                Visibility = Visibility.Collapsed
            },
            IncidentTypePanel =
            {
                Visibility = Visibility.Visible
            },
            DefautIncidentCheckBox =
            {
                Visibility = Visibility.Visible
            }
        };
        RibbonDropDownButton.IsOpen = false;
        _newBookmarkWindow.ShowDialog();
    }

    /// <summary>
    /// Acts only when the key or modifier changed. The new shortcut is registered first, and false
    /// is returned on a conflict before the old one is touched. Then the old shortcut is removed
    /// and the new id, or -1 for Key.None, is stored. When only the name changed, the shortcut's
    /// help text is renamed.
    /// </summary>
    private bool EditShorcutBookmark(Context edited)
    {
        if (edited.ShorcutKey != ShortcutKey ||
            edited.ShortcutModifier != ShortcutModifier)
        {
            int id = -1;
            if (ShortcutKey != Key.None)
            {
                id = _shortcutManager.RegisterShortcut(ShortcutKey, ShortcutModifier,
                    () =>
                    {
                        ApplyContext(edited);
                    }, Name, 100);
                if (id == -1)
                {
                    MessageBoxHelper.ShowWarningMB(
                        "Klávesová zkratka je již použita",
                        "Klávesová zkratka");
                    return false;
                }
            }

            if (edited.ShortcutId != -1)
            {
                _shortcutManager.RemoveShortcut(edited.ShortcutId);
                _shortcutIdList.Remove(edited.ShortcutId);
            }

            edited.ShortcutId = id;
            edited.ShorcutKey = ShortcutKey;
            edited.ShortcutModifier = ShortcutModifier;
            SaveIsDefault(edited);
            if (id != -1)
            {
                _shortcutIdList.Add(id);
            }
        }
        else if (edited.Name != Name)
        {
            _shortcutManager.UpdateShortcutHelp(edited.ShortcutId, Name);
        }

        return true;
    }

    /// <summary>
    /// Snapshot of the current map: every layer from AllLayers first, then every graphics overlay,
    /// each through AddLayerProperties.
    /// </summary>
    private List<LayerProperties> GetLayerProperties()
    {
        var layerProperties = new List<LayerProperties>();
        foreach (Layer layer in _mapPlugin.MapView.Map.AllLayers)
        {
            AddLayerProperties(layer, layerProperties);
        }

        foreach (GraphicsOverlay overlay in _mapPlugin.MapView.GraphicsOverlays)
        {
            AddLayerProperties(overlay, layerProperties);
        }

        return layerProperties;
    }

    /// <summary>
    /// Lists only id, opacity and visibility per entry; sublayers and Where are not written.
    /// </summary>
    private string GetLayerPropertiesString(List<LayerProperties> layerProperties)
    {
        StringBuilder sb = new();

        sb.AppendLine("Layer Properties:");

        foreach (LayerProperties layerProp in layerProperties)
        {
            sb.AppendLine($"Id: {layerProp.Id}, Opacity: {layerProp.Opacity}, Visibility: {layerProp.Visibility}");
        }

        return sb.ToString();
    }

    /// <summary>
    /// True after the user picks a context from the gallery. ApplyContext(long, long) clears it at
    /// the end, except when it returns early.
    /// </summary>
    private bool _userChangedContext;
    /// <summary>
    /// Refills Contexts with the context instances held by the properties, then reapplies the
    /// gallery item size, because the minimalized flag may have changed with them.
    /// </summary>
    private void PropertiesCommonPropertiesUpdated()
    {
        Contexts.Clear();
        foreach (Context c in _properties.Contexts)
        {
            Contexts.Add(c);
        }
        SetNormalAndMinimalizeSize();
    }

    /// <summary>
    /// Stores the contexts in collection order, with no sorting or filtering, since those exist
    /// only in ContextView.
    /// </summary>
    private void PropertiesPrepareForSave(object sender, EventArgs e)
    {
        _properties.Contexts = Contexts.ToArray();
    }

    /// <summary>
    /// The shortcut is freed before the context leaves the collection, so no shortcut is left
    /// pointing at a removed context.
    /// </summary>
    private void Remove(Context context)
    {
        if (context.ShortcutId != -1)
        {
            _shortcutManager.RemoveShortcut(context.ShortcutId);
            _shortcutIdList.Remove(context.ShortcutId);
        }

        Contexts.Remove(context);
    }

    /// <summary>
    /// Removes every view through Remove, so their shortcuts are freed too.
    /// </summary>
    private void RemoveAll()
    {
        // Iterates a copy because Remove changes Contexts during the loop.
        foreach (Context context in Contexts.ToList())
        {
            Remove(context);
        }
    }

    /// <summary>
    /// Yes updates the fields and takes a new map snapshot; No updates the fields but keeps the
    /// stored layer state. A shortcut conflict returns early, which leaves the dialog open with
    /// _edited unchanged.
    /// </summary>
    private void SaveEditedImp()
    {
        switch (MessageBox.Show("Aktualizovat kontext ?",
                    "Editace kontextu",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question))
        {
            case MessageBoxResult.Yes:
                if (!EditShorcutBookmark(_edited))
                {
                    return;
                }

                _edited.Name = Name;
                _edited.Text = Text;
                _edited.BackgroundBrush = new SolidColorBrush(SelectedColor);
                _edited.IncidentType = IncidentType;
                _edited.LayerProperties = GetLayerProperties();
                SaveIsDefault(_edited);
                break;

            case MessageBoxResult.No:
                if (!EditShorcutBookmark(_edited))
                {
                    return;
                }

                _edited.Name = Name;
                _edited.Text = Text;
                _edited.BackgroundBrush = new SolidColorBrush(SelectedColor);
                _edited.IncidentType = IncidentType;
                SaveIsDefault(_edited);
                break;
        }

        // Refreshing re-sorts and re-filters the view so a renamed context moves to its place.
        _newBookmarkWindow.Close();

        ContextView.View.Refresh();
    }

    /// <summary>
    /// Keeps at most one default and one incident default when the user agrees to replace them.
    /// Declining leaves this context's flag as it was, while an unchecked box always clears it. The
    /// Any check includes the context itself, so re-saving the current default still asks before
    /// clearing and setting the flag again.
    /// </summary>
    private void SaveIsDefault(Context context)
    {
        if (IsDefault)
        {
            if (Contexts.Any(c => c.IsDefault))
            {
                if (MessageBoxHelper.ShowQuestionMB("Již existuje výchozí kontext.\nChcete změnit výchozí kontext?",
                        "Výchozí kontext"))
                {
                    Contexts.ForEach(c =>
                    {
                        c.IsDefault = false;
                    });
                    context.IsDefault = IsDefault;
                }
            }
            else
            {
                context.IsDefault = IsDefault;
            }
        }
        else
        {
            context.IsDefault = IsDefault;
        }

        // Same rule as above for the incident default that ApplyContext(long, long) falls back to.
        if (IsIncidentDefault)
        {
            if (Contexts.Any(c => c.IsIncidentDefault))
            {
                if (MessageBoxHelper.ShowQuestionMB(
                        "Již existuje výchozí kontext pro událost.\nChcete změnit výchozí kontext pro událost?",
                        "Výchozí kontext"))
                {
                    Contexts.ForEach(c =>
                    {
                        c.IsIncidentDefault = false;
                    });
                    context.IsIncidentDefault = IsIncidentDefault;
                }
            }
            else
            {
                context.IsIncidentDefault = IsIncidentDefault;
            }
        }
        else
        {
            context.IsIncidentDefault = IsIncidentDefault;
        }
    }

    /// <summary>
    /// Minimalized items are 166 wide and 42 or 35 high depending on font size; normal items are
    /// 100 by 100.
    /// </summary>
    private void SetNormalAndMinimalizeSize()
    {
        if (_properties.IsMinimalizedContext)
        {
            _ribbonMenuControl.RibbonGallery.ItemHeight = Windows8Palette.Palette.FontSize > 12
                ? MiminalizeItemHeightBigFont
                : MiminalizeItemHeight;
            _ribbonMenuControl.RibbonGallery.ItemWidth = MiminalizeItemWidth;
        }
        else
        {
            _ribbonMenuControl.RibbonGallery.ItemHeight = NormalItemHeight;
            _ribbonMenuControl.RibbonGallery.ItemWidth = NormalItemWidth;
        }

        _ribbonMenuControl.RibbonGallery.Items.Refresh();
        _ribbonMenuControl.RibbonGallery.Items.Refresh();
    }

    /// <summary>
    /// Shows a modal report of the context's stored layer state; only the map plugin is passed to
    /// the window.
    /// </summary>
    private void ShowLayerPropertiesDialog(Context context)
    {
        var rw = new ReportWindow(_mapPlugin, null, null, null, null);
        rw.CreateReportFor(context);
        rw.ShowDialog();
    }

    /// <summary>
    /// A null id matches nothing. A found context goes through ApplyContext(Context), so the
    /// context-loaded notice is raised.
    /// </summary>
    public void ApplyContext(Guid? contextId)
    {
        Context c = Contexts.FirstOrDefault(x => contextId.HasValue && x.Id == contextId);

        if (c != null)
        {
            ApplyContext(c);
        }
    }

    /// <summary>
    /// Must follow OnImportsSatisfied. It builds the view sorted by Name with ContextViewOnFilter,
    /// then wires the ribbon control only if the control manager returns it.
    /// </summary>
    public void Initialized()
    {
        ContextView = new CollectionViewSource { Source = Contexts };
        ContextView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        ContextView.Filter += ContextViewOnFilter;
        _ribbonMenuControl =
            _controlManager.GetMenuControl(typeof(ContextRibbonDropDownButton)) as ContextRibbonDropDownButton;
        if (_ribbonMenuControl != null)
        {
            RibbonDropDownButton = _ribbonMenuControl.Control as RadRibbonDropDownButton;
            if (RibbonDropDownButton != null)
            {
                // Opening this drop-down closes the bookmark drop-down, so the two are never open
                // together.
                RibbonDropDownButton.DropDownOpening += (sender, args) =>
                {
                    _bookmarkViewModel.RibbonDropDownButton.IsOpen = false;
                };
                // Resets every dialog field first, so values from an earlier create or edit do not
                // carry into a new context.
                _ribbonMenuControl.CreateContextMenuItem.Command = new RelayCommand(p =>
                {
                    Name = string.Empty;
                    Text = string.Empty;
                    SelectedColor = Colors.Transparent;
                    IncidentType = IncidentType.None;
                    IsDefault = false;
                    IsIncidentDefault = false;
                    ShortcutModifier = ModifierKeys.None;
                    ShortcutKey = Key.None;
                    _newBookmarkWindow = new NewBookmarkWindow
                    {
                        Owner = Window.GetWindow(_ribbonMenuControl.Control),
                        DataContext = this,
                        Header = "Nový kontext",
                        OkButton =
                        {
                            Command = CreateCmd
                        },
                        BookmarkContextsPanel =
                        {
                            Visibility = Visibility.Collapsed
                        },
                        IncidentTypePanel =
                        {
                            Visibility = Visibility.Visible
                        },
                        DefautIncidentCheckBox =
                        {
                            Visibility = Visibility.Visible
                        }
                    };
                    RibbonDropDownButton.IsOpen = false;
                    _newBookmarkWindow.ShowDialog();
                });

                // Two-way binding, so the toggle and the stored IsMinimalizedContext flag follow
                // each other.
                _ribbonMenuControl.MinimalizeStyleToogleButton.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding("IsMinimalizedContext")
                    {
                        Mode = BindingMode.TwoWay,
                        Source = _properties,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    });

                // Resizes the gallery items each time the toggle is clicked.
                _ribbonMenuControl.MinimalizeStyleToogleButton.Command = new RelayCommand(o =>
                {
                    SetNormalAndMinimalizeSize();
                    _ribbonMenuControl.RibbonGallery.Items.Refresh();
                });

                // Only the admin application can remove all contexts; other builds hide the remove
                // menu items.
                if (_controlManager.ApplicationType == ApplicationType.Admin)
                {
                    _ribbonMenuControl.RemoveAllBookmarkMenuItem.Command = new RelayCommand(
                        o =>
                        {
                            RibbonDropDownButton.IsOpen = false;
                            RemoveAll();
                        }, o => Contexts.Count > 0);
                }
                else
                {
                    _ribbonMenuControl.RemoveAllBookmarkMenuItem.Visibility = Visibility.Collapsed;
                    _ribbonMenuControl.RemoveAllInvalidDirectionsMenuItem.Visibility = Visibility.Collapsed;
                    _ribbonMenuControl.RemoveAllInvalidInfosMenuItem.Visibility = Visibility.Collapsed;
                    _ribbonMenuControl.RemoveAllInvalidSpatialInfosMenuItem.Visibility = Visibility.Collapsed;
                }
            }

            // The gallery shows the view, not the raw collection, so sorting and search filtering
            // apply. Its selection is bound two-way to Selected, which triggers the apply logic.
            _ribbonMenuControl.RibbonGallery.ItemTemplate = _itemDataTemplate;
            _ribbonMenuControl.RibbonGallery.ItemsSource = ContextView.View;
            _ribbonMenuControl.RibbonGallery.SetBinding(Telerik.Windows.Controls.Primitives.ItemsControlSelector.SelectedItemProperty,
                new Binding("Selected")
                {
                    Mode = BindingMode.TwoWay,
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // Updates on every keystroke; each SearchText change refreshes the filtered view.
            _ribbonMenuControl.SearchContextTextBox.SetBinding(TextBox.TextProperty,
                new Binding("SearchText")
                {
                    Mode = BindingMode.TwoWay,
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
        }

        // The auto-context toggle drives AutoContext, and the button is shown only while
        // EnableAutoContext in the properties is true.
        var menuControl = _controlManager.GetMenuControl(typeof(AutoContextToggleRibbonButton)).Control as RadRibbonToggleButton;

        if (menuControl != null)
        {
            menuControl.SetBinding(ToggleButton.IsCheckedProperty, new Binding("AutoContext")
            {
                Mode = BindingMode.TwoWay, Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            menuControl.SetBinding(UIElement.VisibilityProperty, new Binding("EnableAutoContext")
            {
                Mode = BindingMode.TwoWay, Source = _properties,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter()
            });
        }
    }

    /// <summary>
    /// Together with EnableAutoContext, gates the automatic apply in ApplyContext(long, long).
    /// </summary>
    public bool AutoContext
    {
        get => _autoContext;
        set
        {
            _autoContext = value;
            PropertyChanged.Raise(() => AutoContext);
        }
    }

    /// <summary>
    /// Incident id from the last automatic apply that was not skipped.
    /// </summary>
    private long _incidentId;

    private bool _autoContext;

    /// <summary>
    /// Picks the layer state for an incident. The first context in the properties with that
    /// incident type is used, otherwise the first incident default. The context-loaded notice is
    /// not raised. ctxType is parsed from its number, and a value not defined in IncidentType still
    /// parses without matching any context, so it uses the incident default.
    /// </summary>
    public void ApplyContext(long ctxType, long id)
    {
        if (_properties.EnableAutoContext && AutoContext)
        {
            // Example: the user picks a context during incident 7, then a call comes for 7 again;
            // it returns here without clearing the flag, so calls for 7 stay skipped until another
            // id arrives.
            if (_incidentId == id && _userChangedContext)
            {
                return;
            }
            _incidentId = id;
            var success = Enum.TryParse(ctxType.ToString(), out IncidentType itype);
            if (success && itype != IncidentType.None)
            {
                Context c = _properties.Contexts.FirstOrDefault(c => c.IncidentType == itype);
                if (c != null)
                {
                    ApplyContext(c.LayerProperties);
                }
                else
                {
                    c = _properties.Contexts.FirstOrDefault(c => c.IsIncidentDefault);
                    if (c != null)
                    {
                        ApplyContext(c.LayerProperties);
                    }
                }
            }
            else
            {
                Context c = _properties.Contexts.FirstOrDefault(c => c.IsIncidentDefault);
                if (c != null)
                {
                    ApplyContext(c.LayerProperties);
                }
            }
        }
        // Reached whenever the early return is not taken, including when auto-context is off, so a
        // manual pick blocks no later incident.
        _userChangedContext = false;
    }

    /// <summary>
    /// Applies the first context marked as default, if there is one, through ApplyContext(Context),
    /// so the context-loaded notice is raised.
    /// </summary>
    public void ApplyDefault()
    {
        Context context = Contexts.FirstOrDefault(x => x.IsDefault);

        if (context != null)
        {
            ApplyContext(context);
        }
    }
}

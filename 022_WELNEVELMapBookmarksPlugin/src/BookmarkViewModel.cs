/*
 * Keeps the map bookmarks shown in a ribbon drop-down gallery, lets the user create, edit and
 * remove them through a modal dialog, and moves the map to a chosen bookmark's extent and context.
 * The object is built first, which loads the gallery item template and registers itself as
 * BookmarkProxy.StaticInstance. OnImportsSatisfied then resolves the services and hooks the
 * properties events, and Initialized builds the sorted, filtered view and wires the ribbon
 * controls, in that order. Bookmarks is filled from the plugin properties when they are updated
 * and written back as an array before they are saved. The form fields (Name, Text, SelectedColor,
 * IsDefault, shortcut keys, BookmarkContext) are shared by the create and edit dialogs, which both
 * use this object as DataContext.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.MapBookmarksPlugin.Graphics;
using WELNEVEL.MapBookmarksPlugin.Model;
using WELNEVEL.MapBookmarksPlugin.MenuItems;
using WELNEVEL.MapBookmarksPlugin.Windows;

namespace WELNEVEL.MapBookmarksPlugin
{

  /// <summary>
  /// A singleton service, so one instance holds the bookmark list, the dialog form state and the
  /// registered shortcut ids for the whole application.
  /// </summary>
  public class BookmarkViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
  {
    /// <summary>
    /// Gallery tile sizes: the minimized style uses wide, short tiles, 166 wide and 35 high, or 42
    /// high when the palette font size is above 12. The normal style uses 100 by 100 tiles.
    /// </summary>
    private const double MiminalizeItemHeight = 35;
    private const double MiminalizeItemHeightBigFont = 42;
    private const double MiminalizeItemWidth = 166;
    private const double NormalItemHeight = 100;
    private const double NormalItemWidth = 100;
    /// <summary>
    /// Loaded once in the constructor from the plugin's resource dictionary; the `as` cast leaves
    /// it null if the key holds something that is not a DataTemplate.
    /// </summary>
    private readonly DataTemplate _itemDataTemplate;
    private readonly System.IServiceProvider _serviceProvider;
    private Context _bookmarkContext;
    private CollectionViewSource _bookmarkView;
    private ContextViewModel _contextViewModel;
    private IControlManager _controlManager;
    private ICommand _createCmd;
    private ICommand _editCmd;
    /// <summary>
    /// The bookmark opened by EditImp, which SaveEditedImp and EditShorcutBookmark later change; it
    /// is not cleared after saving.
    /// </summary>
    private Bookmark _edited;
    private IncidentType _incidentType;
    private bool _isDefault;
    private bool _isFromAdmin;
    private bool _isIncidentDefault;
    private bool _isMinimalized;
    private IMapPlugin _mapPlugin;
    private string _name;
    /// <summary>
    /// The most recently opened create or edit dialog; CreateCmd and SaveEditedImp close it.
    /// </summary>
    private NewBookmarkWindow _newBookmarkWindow;
    private MapBookmarksPluginProperties _properties;
    private ICommand _removeBookmarkCommand;
    private ICommand _reportCmd;
    private BookmarkRibbonDropDownButton _ribbonMenuControl;
    private ICommand _saveEditedBookmarkCmd;
    private string _searchText;
    private Bookmark _selected;
    private System.Windows.Media.Color _selectedColor;
    /// <summary>
    /// Ids of shortcuts registered by this class. An id is added after a successful
    /// RegisterShortcut and removed whenever RemoveShortcut is called for it, and -1 is never
    /// added.
    /// </summary>
    private readonly System.Collections.Generic.List<int> _shortcutIdList = new System.Collections.Generic.List<int>();
    private System.Windows.Input.Key _shortcutKey;
    private IShortcutManager _shortcutManager;
    private System.Windows.Input.ModifierKeys _shortcutModifier;
    private string _text;

    public Context BookmarkContext
    {
      get => _bookmarkContext;
      set
      {
        _bookmarkContext = value;
        PropertyChanged.Raise(() => BookmarkContext);
      }
    }

    public CollectionViewSource BookmarkView
    {
      get => _bookmarkView;
      set
      {
        _bookmarkView = value;
        PropertyChanged.Raise(() => BookmarkView);
      }
    }

    public ContextViewModel ContextViewModel => _contextViewModel;

    /// <summary>
    /// The source of BookmarkView; PropertiesCommonPropertiesUpdated replaces its contents in
    /// place, so the view and gallery keep the same collection instance.
    /// </summary>
    public ObservableCollection<Bookmark> Bookmarks { get; set; } = new ObservableCollection<Bookmark>();

    /// <summary>
    /// The dialog is closed only when CreateBookmarkImp returns true. On a shortcut clash it
    /// returns false, so the dialog stays open and the user can pick another key.
    /// </summary>
    public ICommand CreateCmd => _createCmd ?? (_createCmd =
                                   new RelayCommand(o =>
                                   {
                                     if (CreateBookmarkImp())
                                       _newBookmarkWindow.Close();
                                   }));

    /// <summary>
    /// Enabled only when the parameter is a Bookmark and the application runs as Admin.
    /// </summary>
    public ICommand EditCmd => _editCmd ?? (_editCmd = new RelayCommand(p =>
    {
      if (p is Bookmark bookmark)
        EditImp(bookmark);
    }, p => p is Bookmark && IsFromAdmin));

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
    /// Enabled under the same rule as EditCmd: a Bookmark parameter and an Admin application.
    /// </summary>
    public ICommand RemoveCmd => _removeBookmarkCommand ?? (_removeBookmarkCommand = new RelayCommand(
                                   p =>
                                   {
                                     RemoveBookmark(p as Bookmark);
                                   },
                                   p => p is Bookmark && IsFromAdmin));

    /// <summary>
    /// Opens a modal report for the bookmark; any other parameter type does nothing.
    /// </summary>
    public ICommand ReportCmd => _reportCmd ?? (_reportCmd = new RelayCommand(o =>
    {
      if (o is Bookmark bookmark)
        ShowLayerPropertiesDialog(bookmark);
    }));

    /// <summary>
    /// Set by Initialized. The Selected handler and EditImp use it without a null check, so they
    /// assume Initialized found a RadRibbonDropDownButton.
    /// </summary>
    public Telerik.Windows.Controls.RadRibbonDropDownButton RibbonDropDownButton { get; set; }

    public ICommand SaveEditedCmd => _saveEditedBookmarkCmd ?? (_saveEditedBookmarkCmd =
                                       new RelayCommand(o =>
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

    public Bookmark Selected
    {
      get => _selected;
      set
      {
        _selected = value;
        PropertyChanged.Raise(() => Selected);
      }
    }

    public System.Windows.Media.Color SelectedColor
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
    /// Application.Current.MainWindow must already exist when this runs, because its Deactivated
    /// event is hooked here. The object also subscribes to its own PropertyChanged, so the setters
    /// above drive the search filter and the map navigation.
    /// </summary>
    public BookmarkViewModel(System.IServiceProvider serviceProvider)
    {
      BookmarkProxy.StaticInstance = this;
      ResourceDictionary resourceDictionary = new ResourceDictionary
      {
        Source = new System.Uri("/WELNEVEL.MapBookmarksPlugin;component/Graphics/ResourceDictionary.xaml",
          System.UriKind.Relative)
      };
      _itemDataTemplate = resourceDictionary["BookmarkItemTemplate"] as DataTemplate;
      _serviceProvider = serviceProvider;
      PropertyChanged += BookmarkViewModel_PropertyChanged;
      Application.Current.MainWindow.Deactivated += MainWindow_Deactivated;
    }

    /// <summary>
    /// Closes the bookmark drop-down when the main window loses activation, so it does not stay
    /// open over other applications.
    /// </summary>
    private void MainWindow_Deactivated(object sender, System.EventArgs e)
    {
      if (RibbonDropDownButton != null) RibbonDropDownButton.IsOpen = false;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Must run before Initialized, which uses _controlManager and _properties. GetService returns
    /// null for an unregistered service, and the event subscriptions below would then throw.
    /// </summary>
    public void OnImportsSatisfied()
    {
      _controlManager = _serviceProvider.GetService<IControlManager>();
      _properties = _serviceProvider.GetService<MapBookmarksPluginProperties>();
      _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
      _shortcutManager = _serviceProvider.GetService<IShortcutManager>();
      _contextViewModel = _serviceProvider.GetService<ContextViewModel>();

      _properties.CommonPropertiesUpdated += PropertiesCommonPropertiesUpdated;
      _properties.PrepareForSave += PropertiesPrepareForSave;
      IsFromAdmin = _controlManager.ApplicationType == ApplicationType.Admin;
    }

    /// <summary>
    /// The extent is awaited before the context is applied, so the context switch happens on the
    /// new map view. A null bookmark is ignored.
    /// </summary>
    private async Task ApplyBookmark(Bookmark bookmark)
    {
      if (bookmark != null)
      {
        await _mapPlugin.ApplyExtent(bookmark.GetExtent());
        _contextViewModel.ApplyContext(bookmark.ContextId);
      }
    }

    private async void BookmarkViewModel_PropertyChanged(object sender,
      PropertyChangedEventArgs e)
    {
      // Choosing a gallery item moves the map only while the drop-down is open; a Selected change
      // that happens with the drop-down closed is ignored. RibbonDropDownButton must be set by
      // Initialized before this runs.
      // The filter reads SearchText, so the view is filtered again whenever the text changes.
      if (e.PropertyName == "SearchText") BookmarkView?.View?.Refresh();
      // A change to null, such as the gallery selection being cleared, does not move the map.
      if (e.PropertyName == "Selected" && Selected != null)
      {
        if (!RibbonDropDownButton.IsOpen)
          return;
        await ApplyBookmark(Selected);
        // The drop-down is closed only after the map has moved to the bookmark.
        RibbonDropDownButton.IsOpen = false;
      }
    }

    /// <summary>
    /// Matching is a case-insensitive substring test, done by upper-casing both sides. For example,
    /// a SearchText of "pra" accepts a bookmark named "Praha". Empty or whitespace text accepts
    /// every item, and items that are not Bookmarks are rejected.
    /// </summary>
    private void BookmarkViewOnFilter(object sender, FilterEventArgs e)
    {
      if (string.IsNullOrWhiteSpace(SearchText))
      {
        e.Accepted = true;
        return;
      }

      e.Accepted = e.Item is Bookmark bookmark && bookmark.Name.ToUpper().Contains(SearchText.ToUpper());
    }

    /// <summary>
    /// Returns true when the dialog may close and false to keep it open. An existing bookmark is
    /// found by an exact, case-sensitive name match. Overwriting it replaces the shortcut, extent,
    /// text, context and default flag but keeps its background colour.
    /// </summary>
    private bool CreateBookmarkImp()
    {
      //Check bookmark is alredy exists
      Bookmark existsBookmark = Bookmarks.FirstOrDefault(b => b.Name == Name);
      if (existsBookmark != null)
      {
        if (!MessageBoxHelper.ShowQuestionMB("Záložka s názvem " + Name + " již existuje.\nChcete přepsat stavající?",
          "Vytvoření záložky"))
        {
          // Declining the overwrite clears Name and returns true, so the dialog closes and nothing
          // is changed.
          Name = null;
          return true;
        }

        if (ShortcutKey != Key.None)
        {
          // The new shortcut is registered before the old one is removed, so a clash returns false
          // with the bookmark's existing shortcut still working.
          int newShorctcuId = _shortcutManager.RegisterShortcut(ShortcutKey, ShortcutModifier, async () =>
            {
              await ApplyBookmark(existsBookmark);
            },
            Name, 100);

          // RegisterShortcut returns -1 when the key combination is already taken.
          if (newShorctcuId == -1)
          {
            MessageBoxHelper.ShowWarningMB("Klávesová zkratka je již použita", "Klávesová zkratka");
            return false;
          }

          if (existsBookmark.ShortcutId != -1)
          {
            _shortcutManager.RemoveShortcut(existsBookmark.ShortcutId);
            _shortcutIdList.Remove(existsBookmark.ShortcutId);
          }


          existsBookmark.ShortcutId = newShorctcuId;
          _shortcutIdList.Add(newShorctcuId);
        }
        else
        {
          // Choosing Key.None on overwrite unregisters the bookmark's current shortcut.
          if (existsBookmark.ShortcutId != -1)
          {
            _shortcutManager.RemoveShortcut(existsBookmark.ShortcutId);
            _shortcutIdList.Remove(existsBookmark.ShortcutId);
          }
        }

        existsBookmark.ShortcutModifier = ShortcutModifier;
        existsBookmark.ShorcutKey = ShortcutKey;
        existsBookmark.SetExtent(_mapPlugin.GetExtent());

        existsBookmark.Text = Text;
        existsBookmark.ContextId = BookmarkContext?.Id;
        SetDefalult(existsBookmark);
      }
      else
      {
        // A new bookmark takes the form fields, and its extent is the map's current extent at
        // creation time.
        Bookmark bookmark = new Bookmark
        {
          ShortcutModifier = ShortcutModifier,
          ShorcutKey = ShortcutKey,
          Name = Name,
          Text = Text,
          BackgroundBrush = new SolidColorBrush(SelectedColor),
          ContextId = BookmarkContext?.Id
        };
        bookmark.SetExtent(_mapPlugin.GetExtent());

        //Register shpotcut 
        if (ShortcutKey != Key.None)
        {
          bookmark.ShortcutId =
            _shortcutManager.RegisterShortcut(ShortcutKey, ShortcutModifier, async () =>
              {
                await ApplyBookmark(bookmark);
              },
              Name, 100);
          // On a clash the new bookmark is not added to the list, and the dialog stays open.
          if (bookmark.ShortcutId == -1)
          {
            MessageBoxHelper.ShowWarningMB("Klávesová zkratka je již použita", "Klávesová zkratka");
            return false;
          }

          _shortcutIdList.Add(bookmark.ShortcutId);
        }

        SetDefalult(bookmark);

        // The bookmark is added after SetDefalult, so the check for an existing default looks only
        // at the other bookmarks.
        Bookmarks.Add(bookmark);
      }

      // Saves the gallery style toggle into the properties, with an indeterminate (null) state
      // counted as not minimized. The gallery is then refreshed so the new or changed tile is
      // drawn.
      _properties.IsMinimalizedBookmark = _ribbonMenuControl.MinimalizeStyleToogleButton.IsChecked.HasValue &&
                                          _ribbonMenuControl.MinimalizeStyleToogleButton.IsChecked.Value;
      _ribbonMenuControl.RibbonGallery.Items.Refresh();
      // Name is cleared after a successful create or overwrite.
      Name = null;

      return true;
    }

    /// <summary>
    /// Copies the bookmark into the shared form fields and opens the dialog with SaveEditedCmd as
    /// its OK command. A bookmark with no brush shows Transparent, and BookmarkContext is null when
    /// no context has a matching id.
    /// </summary>
    private void EditImp(Bookmark bookmark)
    {
      Name = bookmark.Name;
      Text = bookmark.Text;
      SelectedColor = bookmark.BackgroundBrush != null ? bookmark.BackgroundBrush.Color : Colors.Transparent;
      IsDefault = bookmark.IsDefault;
      IsIncidentDefault = false;
      ShortcutKey = bookmark.ShorcutKey;
      ShortcutModifier = bookmark.ShortcutModifier;
      BookmarkContext = _contextViewModel.Contexts.FirstOrDefault(x =>
        x.Id == bookmark.ContextId);

      _edited = bookmark;
      _newBookmarkWindow = new NewBookmarkWindow
      {
        Owner = System.Windows.Window.GetWindow(_ribbonMenuControl.Control),
        DataContext = this,
        Header = "Editace záložky",
        OkButton =
        {
          Command = SaveEditedCmd
        },
        BookmarkContextsPanel =
        {
          Visibility = Visibility.Visible
        },
        IncidentTypePanel =
        {
          Visibility = Visibility.Collapsed
        },
        DefautIncidentCheckBox =
        {
          Visibility = Visibility.Collapsed
        }
      };

      // The drop-down is closed before the modal dialog is shown; ShowDialog blocks until
      // SaveEditedImp or the user closes the window.
      RibbonDropDownButton.IsOpen = false;
      _newBookmarkWindow.ShowDialog();
    }

    /// <summary>
    /// Replaces the shortcut only when the key or modifier changed; returns false on a clash and
    /// leaves the old shortcut in place. When the keys change it also updates the context; the
    /// extent and default flag are left to the Yes branch of SaveEditedImp.
    /// </summary>
    private bool EditShorcutBookmark(Bookmark editedBookmark)
    {
      // For example, changing Ctrl+1 to Ctrl+2 registers Ctrl+2 first and only then removes the
      // Ctrl+1 id, and stores the new id on the bookmark.
      if (editedBookmark.ShorcutKey != ShortcutKey || editedBookmark.ShortcutModifier != ShortcutModifier)
      {
        // Stays -1 when the key is set to None, so the bookmark ends up with no shortcut.
        int newShortcutId = -1;
        //Add shortcut
        if (ShortcutKey != Key.None)
        {
          newShortcutId = _shortcutManager.RegisterShortcut(ShortcutKey, ShortcutModifier, async () =>
              {
                await ApplyBookmark(editedBookmark);
              },
              Name, 100);

          if (newShortcutId == -1)
          {
            MessageBoxHelper.ShowWarningMB("Klávesová zkratka je již použita", "Klávesová zkratka");
            return false;
          }
        }

        //Remove old shortcut
        if (editedBookmark.ShortcutId != -1)
        {
          _shortcutManager.RemoveShortcut(editedBookmark.ShortcutId);
          _shortcutIdList.Remove(editedBookmark.ShortcutId);
        }


        editedBookmark.ShortcutId = newShortcutId;
        editedBookmark.ShorcutKey = ShortcutKey;
        editedBookmark.ShortcutModifier = ShortcutModifier;

        editedBookmark.ContextId = BookmarkContext?.Id;

        if (newShortcutId != -1)
          _shortcutIdList.Add(newShortcutId);
      }
      else if (editedBookmark.Name != Name)
        _shortcutManager.UpdateShortcutHelp(editedBookmark.ShortcutId, Name);

      return true;
    }

    /// <summary>
    /// Runs when the plugin properties are updated. It replaces the list with the stored bookmarks
    /// and resizes the gallery, which uses _ribbonMenuControl and so needs Initialized to have run.
    /// </summary>
    private void PropertiesCommonPropertiesUpdated()
    {
      Bookmarks.Clear();
      foreach (Bookmark bookmark in _properties.Bookmarks)
      {
        Bookmarks.Add(bookmark);
      }

      SetNormalAndMinimalizeSize();
    }

    /// <summary>
    /// Takes an array snapshot of the current list just before the properties are saved.
    /// </summary>
    private void PropertiesPrepareForSave(object sender, System.EventArgs eventArgs)
    {
      _properties.Bookmarks = Bookmarks.ToArray();
    }

    /// <summary>
    /// Empties the list and removes the shortcuts of the removed bookmarks.
    /// </summary>
    private void RemoveAllBookmarks()
    {
      foreach (Bookmark bookmark in Bookmarks.ToList())
      {
        RemoveBookmark(bookmark);
      }
    }

    /// <summary>
    /// The shortcut is unregistered before the bookmark leaves the collection; the removal from the
    /// ObservableCollection also updates the gallery view.
    /// </summary>
    private void RemoveBookmark(Bookmark bookmark)
    {
      if (bookmark.ShortcutId != -1)
      {
        _shortcutManager.RemoveShortcut(bookmark.ShortcutId);
        _shortcutIdList.Remove(bookmark.ShortcutId);
      }

      Bookmarks.Remove(bookmark);
    }

    /// <summary>
    /// Yes saves the form and also takes the current map extent and default flag. No saves the form
    /// but keeps the stored extent and IsDefault. Any other answer changes nothing but still closes
    /// the dialog. A shortcut clash returns before the dialog is closed, which leaves the
    /// bookmark's fields unchanged.
    /// </summary>
    private void SaveEditedImp()
    {
      switch (MessageBox.Show("Aktualizovat v záložce nastavení mapy ?", "Editace záložky", MessageBoxButton.YesNoCancel,
        MessageBoxImage.Question))
      {
        case MessageBoxResult.Yes:
        {
          if (!EditShorcutBookmark(_edited))
            return;

          _edited.Name = Name;
          _edited.Text = Text;
          _edited.BackgroundBrush = new SolidColorBrush(SelectedColor);

          _edited.SetExtent(_mapPlugin.GetExtent());
          _edited.ContextId = BookmarkContext?.Id;
          SetDefalult(_edited);
          break;
        }
        case MessageBoxResult.No:
        {
          if (!EditShorcutBookmark(_edited))
            return;

          _edited.Name = Name;
          _edited.Text = Text;
          _edited.BackgroundBrush = new SolidColorBrush(SelectedColor);
          _edited.ContextId = BookmarkContext?.Id;
          break;
        }
      }

      _newBookmarkWindow.Close();
      // The refresh re-applies the Name sort and the search filter, since the bookmark may have
      // been renamed.
      BookmarkView.View.Refresh();
    }

    /// <summary>
    /// With IsDefault false, the bookmark's flag is simply cleared. With it true and no existing
    /// default, the flag is set. If a default already exists, the user is asked: No leaves this
    /// bookmark's flag as it was, and Yes clears every flag and sets this one. The existing default
    /// may be this same bookmark, in which case the question is still asked.
    /// </summary>
    private void SetDefalult(Bookmark bookmark)
    {
      if (IsDefault)
      {
        if (Bookmarks.Any(c => c.IsDefault))
        {
          if (!MessageBoxHelper.ShowQuestionMB("Již existuje výchozí záložka.\nChcete změnit výchozí záložku?",
            "Výchozí záložka"))
          {
            return;
          }

          Bookmarks.ForEach(c =>
          {
            c.IsDefault = false;
          });
          bookmark.IsDefault = IsDefault;
        }
        else
        {
          bookmark.IsDefault = IsDefault;
        }

        return;
      }

      bookmark.IsDefault = IsDefault;
    }

    /// <summary>
    /// The font test on the Windows8 palette chooses the taller minimized tile for larger fonts.
    /// For example, a FontSize of 14 gives 166 by 42 tiles.
    /// </summary>
    private void SetNormalAndMinimalizeSize()
    {
      if (_properties.IsMinimalizedBookmark)
      {
        _ribbonMenuControl.RibbonGallery.ItemHeight = Telerik.Windows.Controls.Windows8Palette.Palette.FontSize > 12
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
    }

    /// <summary>
    /// Builds a report for the bookmark and shows it modally with the map plugin and context view
    /// model.
    /// </summary>
    private void ShowLayerPropertiesDialog(Bookmark bookmark)
    {
      ReportWindow window = new ReportWindow(_mapPlugin, null, null, null, _contextViewModel);
      window.CreateReportFor(bookmark);
      window.ShowDialog();
    }

    /// <summary>
    /// Must run after OnImportsSatisfied. Bookmarks are shown sorted by Name, ascending, and
    /// filtered by BookmarkViewOnFilter.
    /// </summary>
    public void Initialized()
    {
      BookmarkView = new CollectionViewSource
      {
        Source = Bookmarks
      };
      BookmarkView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
      BookmarkView.Filter += BookmarkViewOnFilter;

      _ribbonMenuControl =
        _controlManager.GetMenuControl(typeof(BookmarkRibbonDropDownButton)) as BookmarkRibbonDropDownButton;

      if (_ribbonMenuControl != null)
      {
        RibbonDropDownButton = _ribbonMenuControl.Control as Telerik.Windows.Controls.RadRibbonDropDownButton;
        if (RibbonDropDownButton != null)
        {
          // Opening the bookmark drop-down closes the context drop-down, so only one of them is
          // open at a time.
          RibbonDropDownButton.DropDownOpening += (sender, args) =>
          {
            _contextViewModel.RibbonDropDownButton.IsOpen = false;
          };

          //Create bookmark menu item
          _ribbonMenuControl.CreateBookmarkMenuItem.Command = new RelayCommand(p =>
          {
            // Resets every form field before a new dialog opens, so values left from an earlier
            // edit do not carry over.
            Name = string.Empty;
            Text = string.Empty;
            SelectedColor = Colors.Transparent;
            IncidentType = IncidentType.None;
            IsDefault = false;
            IsIncidentDefault = false;
            ShortcutModifier = ModifierKeys.None;
            ShortcutKey = Key.None;
            BookmarkContext = null;


            _newBookmarkWindow = new NewBookmarkWindow
            {
              Owner = System.Windows.Window.GetWindow(_ribbonMenuControl.Control),
              DataContext = this,
              Header = "Nová záložka",
              OkButton =
              {
                Command = CreateCmd
              },
              BookmarkContextsPanel =
              {
                Visibility = Visibility.Visible
              },
              IncidentTypePanel =
              {
                Visibility = Visibility.Collapsed
              },
              DefautIncidentCheckBox =
              {
                Visibility = Visibility.Collapsed
              }
            };
            RibbonDropDownButton.IsOpen = false;

            _newBookmarkWindow.ShowDialog();
          });
          // The toggle is bound two-way to IsMinimalizedBookmark with an immediate source update,
          // so the command that follows reads the new value when it resizes the gallery.
          _ribbonMenuControl.MinimalizeStyleToogleButton.SetBinding(
            System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
            new Binding("IsMinimalizedBookmark") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
          _ribbonMenuControl.MinimalizeStyleToogleButton.Command = new RelayCommand(o =>
          {
            SetNormalAndMinimalizeSize();
            _ribbonMenuControl.RibbonGallery.Items.Refresh();
          });
          if (_controlManager.ApplicationType == ApplicationType.Admin)
          {

            // Remove-all is offered only in the Admin application, and only while at least one
            // bookmark exists.
            _ribbonMenuControl.RemoveAllBookmarkMenuItem.Command = new RelayCommand(o =>
              {
                RibbonDropDownButton.IsOpen = false;
                RemoveAllBookmarks();
              },
              o => Bookmarks.Count > 0);
          }
          else
          {
            // Outside Admin, the remove-all item and the three other removal items are hidden.
            _ribbonMenuControl.RemoveAllBookmarkMenuItem.Visibility = Visibility.Collapsed;
            _ribbonMenuControl.RemoveAllInvalidDirectionsMenuItem.Visibility = Visibility.Collapsed;
            _ribbonMenuControl.RemoveAllInvalidInfosMenuItem.Visibility = Visibility.Collapsed;
            _ribbonMenuControl.RemoveAllInvalidSpatialInfosMenuItem.Visibility = Visibility.Collapsed;
          }

        }
        // The gallery shows the view rather than the raw collection, so the sort and search filter
        // apply to it. These lines run even when the control is not a RadRibbonDropDownButton.
        _ribbonMenuControl.RibbonGallery.ItemTemplate = _itemDataTemplate;
        _ribbonMenuControl.RibbonGallery.ItemsSource = BookmarkView.View;


        // Picking a gallery item writes Selected, which triggers the property handler that moves
        // the map.
        _ribbonMenuControl.RibbonGallery.SetBinding(Telerik.Windows.Controls.Primitives.ItemsControlSelector.SelectedItemProperty,
        new System.Windows.Data.Binding("Selected")
        {
          Source = this,
          Mode = System.Windows.Data.BindingMode.TwoWay,
          UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
        });

        // Each keystroke updates SearchText, and the property handler then refreshes the filter.
        _ribbonMenuControl.SearchBookmarkTextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty,
          new System.Windows.Data.Binding("SearchText")
          {
            Source = this,
            Mode = System.Windows.Data.BindingMode.TwoWay,
            UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
          });
      }
    }

    /// <summary>
    /// Applies the first bookmark flagged as default and does nothing when there is none.
    /// </summary>
    public async Task ApplyDefault()
    {
      Bookmark bookmark = Bookmarks.FirstOrDefault(x => x.IsDefault);
      if (bookmark != null)
        await ApplyBookmark(bookmark);

    }
  }
}

/*
 * Holds the bindable state of the identify feature: flags for whether info is active, loading or
 * windowed, the result list, the selected result and the static template items. Setting
 * SelectedInfoResult raises change notices for the popup, phone numbers and media. Those three are
 * not stored but rebuilt from the first popup of the selected result on each read. Phone numbers
 * and media come from popup fields whose tooltip names FieldTooltips.Phone or FieldTooltips.Media,
 * with values read from the popup's GeoElement attributes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Mapping.Popups;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.InfoLayerPlugin.Models;
using Layer = Esri.ArcGISRuntime.Mapping.Layer;

namespace WELNEVEL.InfoLayerPlugin;

public class InfoLayerModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private bool _infoActive;
    private bool _loading;
    private bool _isWindows;
    private int _loadedServices;

    private ObservableCollection<InfoResult> _infoResults;

    public ObservableCollection<InfoResult> InfoResults { get; set; } = [];
    public ObservableCollection<KeyValuePair<string, string>> StaticTemplateItems { get; } = [];

    private InfoResult _selectedInfoResult;
    private Popup _selectedPopup;
    private ObservableCollection<string> _attributes = [];

    public InfoLayerModel()
    {
        // HasStaticTemplates is computed, so every add, remove or reset on StaticTemplateItems has
        // to raise its notice here for bindings to refresh.
        StaticTemplateItems.CollectionChanged += (s, e) => { OnPropertyChanged(nameof(HasStaticTemplates)); };
    }

    public bool InfoActive
    {
        get { return _infoActive; }
        set
        {
            // Like the other setters in this class, this raises PropertyChanged only when the
            // value actually changes.
            if (_infoActive != value)
            {
                _infoActive = value;
                OnPropertyChanged(nameof(InfoActive));
            }
        }
    }

    public bool Loading
    {
        get { return _loading; }
        set
        {
            if (_loading != value)
            {
                _loading = value;
                OnPropertyChanged(nameof(Loading));
            }
        }
    }

    public bool IsWindow
    {
        get { return _isWindows; }
        set
        {
            if (_isWindows != value)
            {
                _isWindows = value;
                OnPropertyChanged(nameof(IsWindow));
            }
        }
    }

    public int LoadedServices
    {
        get { return _loadedServices; }
        set
        {
            if (_loadedServices != value)
            {
                _loadedServices = value;
                OnPropertyChanged(nameof(LoadedServices));
                // Loading follows the count: going from 2 to 1 keeps Loading true, going from 1 to
                // 0 sets it false, and a negative count would also read as loading.
                Loading = LoadedServices != 0;
            }
        }
    }
    
    public InfoResult SelectedInfoResult
    {
        get { return _selectedInfoResult; }
        set
        {
            if (_selectedInfoResult != value)
            {
                _selectedInfoResult = value;
                OnPropertyChanged(nameof(SelectedInfoResult));
                // The popup, phone numbers and media are derived from the selected result, so
                // their notices must be raised here or bound views would keep showing the previous
                // result.
                OnPropertyChanged(nameof(SelectedPopup));
                OnPropertyChanged(nameof(SelectedPopupPhoneNumbers));
                OnPropertyChanged(nameof(SelectedPopupMediaElements));
            }
        }
    }

    /// <summary>
    /// Only the first popup of the result is used; the value is null when nothing is selected or
    /// the result has no popups.
    /// </summary>
    public Popup? SelectedPopup => SelectedInfoResult?.Popups?.FirstOrDefault();

    public Dictionary<string, string>? SelectedPopupPhoneNumbers => GetPhoneNumbers();

    /// <summary>
    /// Each read builds new image objects and starts their loading again.
    /// </summary>
    public ObservableCollection<CustomPopupImage>? SelectedPopupMediaElements => LoadPopupMedia();

    public MapPoint LastMouseMapPoint { get; set; }
    public Point LastMousePosition { get; set; }
    public Layer LastLayer { get; set; }
    
    public bool HasStaticTemplates => StaticTemplateItems is { Count: > 0 };

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns null, not an empty dictionary, when there is no selected popup or no field whose
    /// tooltip matches FieldTooltips.Phone, ignoring case.
    /// </summary>
    private Dictionary<string, string>? GetPhoneNumbers()
    {
        var phoneFields = SelectedPopup?.PopupDefinition.Fields
            .Where(f => string.Equals(f.Tooltip, FieldTooltips.Phone.ToString(), StringComparison.OrdinalIgnoreCase))
            .ToList();
            
        if (phoneFields == null || !phoneFields.Any())
        {
            return null;
        }
            
        var phoneNumbers = new Dictionary<string, string>();
            
        foreach (var phoneField in phoneFields)
        {
            // The value is the first attribute whose key equals the field name, turned into text;
            // a missing attribute or a null value gives a null entry.
            var phoneNumber = SelectedPopup.GeoElement.Attributes
                .Where(a => a.Key == phoneField.FieldName)
                .Select(a => a.Value)
                .FirstOrDefault()?.ToString();
                
            // Entries are keyed by field label, so two phone fields with the same label make
            // Dictionary.Add throw.
            phoneNumbers.Add(phoneField.Label, phoneNumber);
        }
            
        return phoneNumbers;
    }
        
    private ObservableCollection<CustomPopupImage>? LoadPopupMedia()
    {
        var mediaFields = SelectedPopup?.PopupDefinition.Fields
            .Where(f => string.Equals(f.Tooltip, FieldTooltips.Media.ToString(), StringComparison.OrdinalIgnoreCase))
            .ToList();
            
        if (mediaFields == null || !mediaFields.Any())
        {
            return null;
        }
            
        var mediaElements = new ObservableCollection<CustomPopupImage>();
            
        foreach (var mediaField in mediaFields)
        {
            var mediaUrl = SelectedPopup.GeoElement.Attributes
                .Where(a => a.Key == mediaField.FieldName)
                .Select(a => a.Value)
                .FirstOrDefault()?.ToString();
                
            mediaElements.Add(new CustomPopupImage
            {
                Url = mediaUrl,
                Title = mediaField.Label                    
            });
        }

        // Loading starts only after all elements are built, and LoadImageAsync is not awaited, so
        // the collection is returned while images may still be loading.
        foreach (var mediaElement in mediaElements)
        {
            mediaElement.LoadImageAsync();
        }
            
        return mediaElements;
    }
    
    public void OnImportsSatisfied()
    {
    }
}

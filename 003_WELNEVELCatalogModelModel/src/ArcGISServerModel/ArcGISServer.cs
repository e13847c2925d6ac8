/*
 * Root node of one ArcGIS server in the catalog tree, holding its base address, token and child
 * nodes; the expansion and loading flags raise change notifications, selection does not.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServer : BaseCatalogObect, ITreeObjectValue, INotifyPropertyChanged
{
    private bool _isExpanded;
    /// <summary>
    /// Starts true, so a new server reads as not loading until a load sets it false.
    /// </summary>
    private bool _isNotLoading = true;

    public ArcGISServer()
    {
        Items = new ObservableCollection<ArcGISBaseObject>();
    }

    public string BaseURL { get; set; }

    public bool IsNotLoading
    {
        get => _isNotLoading;
        set
        {
            _isNotLoading = value;
            PropertyChanged.Raise(() => IsNotLoading);
        }
    }

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            _isExpanded = value;
            PropertyChanged.Raise(() => IsExpanded);
        }
    }

    public bool IsSelected { get; set; }

    public ObservableCollection<ArcGISBaseObject> Items { get; set; }

    public string Token { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
}

/*
 * Base for the nodes below a server in the catalog tree; expanding raises a change notification,
 * selecting does not, and the Server back reference stays out of JSON.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public abstract class ArcGISBaseObject : BaseCatalogObect, ITreeObjectValue, INotifyPropertyChanged
{
    private bool _isExpanded;

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            _isExpanded = value;
            // Raises the notification on every set, even when the value is unchanged.
            PropertyChanged.Raise(() => IsExpanded);
        }
    }

    public bool IsSelected { get; set; }

    [JsonIgnore]
    public ArcGISServer Server { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
}

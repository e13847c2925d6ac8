/*
 * Catalog node for one service and its child layers; Name, Type, Url and Items go to JSON, while
 * map details such as description, spatial reference and scale range are kept only in memory.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerService : ArcGISBaseObject, INotifyPropertyChanged
{
    private bool _isNotOk;

    public ArcGISServerService()
    {
        Items = new ObservableCollection<ArcGISServerLayer>();
    }

    public string Name { get; set; }

    public ServiceTypeEnum Type { get; set; }

    public string Url { get; set; }

    [JsonIgnore]
    public string MapName { get; set; }

    [JsonIgnore]
    public string Description { get; set; }

    [JsonIgnore]
    public string CopyrightText { get; set; }

    [JsonIgnore]
    public int SpatialReference { get; set; }

    /// <summary>
    /// Null until set.
    /// </summary>
    [JsonIgnore]
    public double? MinScale { get; set; }

    [JsonIgnore]
    public double? MaxScale { get; set; }

    public ObservableCollection<ArcGISServerLayer> Items { get; set; }

    /// <summary>
    /// Raises a change notification on every set, through the event declared in this class.
    /// </summary>
    public bool IsNotOk
    {
        get { return _isNotOk; }
        set
        {
            _isNotOk = value;
            PropertyChanged.Raise(() => IsNotOk);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
}

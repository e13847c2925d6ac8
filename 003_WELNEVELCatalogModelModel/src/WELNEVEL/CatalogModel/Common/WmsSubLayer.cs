/*
 * A node in a WMS layer tree whose visibility is derived from its children: a parent counts as
 * visible while any child is, and setting it pushes the value down to every descendant.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Esri.ArcGISRuntime.Mapping;
using Newtonsoft.Json;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.CatalogModel.Common;

public class WmsSubLayer : INotifyPropertyChanged
{
    private WmsLayer _parent;
    private bool _visible;
    private bool _isInfoSelected;

    public WmsSubLayer()
    {
        SubLayers = new ObservableCollection<WmsSubLayer>();
    }

    /// <summary>
    /// The copy gets no child collection, so its Visible is a plain flag, taken from the source's
    /// derived value.
    /// </summary>
    public WmsSubLayer(WmsSubLayer sublayer)
    {
        Id = sublayer.Id;
        Name = sublayer.Name;
        IsInfoSelected = sublayer.IsInfoSelected;
        Visible = sublayer.Visible;
    }

    public string Id { get; set; }
    public string Name { get; set; }

    public ObservableCollection<WmsSubLayer> SubLayers { get; set; }

    public bool Visible
    {
        // For example, children set to false and true make the parent true, whatever its own flag
        // holds.
        get => SubLayers != null && SubLayers.Count > 0
            ? SubLayers.Any(layer => layer.Visible)
            : _visible;
        set
        {
            _visible = value;

            // Each child's setter cascades further down and raises its own notification.
            SubLayers?.ForEach(layer => { layer.Visible = value; });

            PropertyChanged.Raise(() => Visible);
        }
    }

    public bool IsInfoSelected
    {
        get => _isInfoSelected;
        set
        {
            _isInfoSelected = value;
            PropertyChanged.Raise(() => IsInfoSelected);
        }
    }

    [JsonIgnore]
    [Browsable(false)]
    public object WMSLayerRoot { get; set; }

    public string Style { get; set; }
    public event PropertyChangedEventHandler PropertyChanged;
}

/*
 * Abstract base for map items that wraps a DynamicFeature and carries UI state flags (opacity,
 * selected, tracked, marked), each raising PropertyChanged on set. Update replaces the wrapped
 * feature through the same setter, which also refreshes the cached map point.
 */
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using System.ComponentModel;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using Esri.ArcGISRuntime.Geometry;
using System.Linq.Expressions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.OrGISPlugin.Model;

public abstract class MapFeature : INotifyPropertyChanged
{
    /// <summary>
    /// Starts fully opaque; NormalOpacity is kept separately and has no default.
    /// </summary>
    private double _opacity = 1.0d;
    private bool _selected;
    private bool _tracked;
    private DynamicFeature _dynamicFeature;
    private MapPoint? _mapPoint;
    private bool _marked;

    protected MapFeature() { }

    public double Opacity { get => _opacity; set { _opacity = value; PropertyChanged.Raise(() => Opacity); } }
    public bool Selected { get => _selected; set { _selected = value; PropertyChanged.Raise(() => Selected); } }
    public bool Tracked { get => _tracked; set { _tracked = value; PropertyChanged.Raise(() => Tracked); } }
    public bool Marked { get => _marked; set { _marked = value; PropertyChanged.Raise(() => Marked); } }
    public DynamicFeature DynamicFeature
    {
        get => _dynamicFeature;
        set
        {
            _dynamicFeature = value;
            // Only Point geometries refresh the cached map point; any other geometry leaves the
            // previous value in place, and the point carries no spatial reference.
            if (_dynamicFeature.Geometry is Point p)
            {
                _mapPoint = new MapPoint(p.X, p.Y);
            }
            PropertyChanged.Raise(() => DynamicFeature);
        }
    }
    public MapPoint? MapPoint => _mapPoint;
    /// <summary>
    /// Reads and writes go through DynamicFeature, so it must be assigned before Id is used.
    /// </summary>
    public long Id { get => DynamicFeature.Id; set { DynamicFeature.Id = value; PropertyChanged.Raise(() => Id); } }
    public long TmpId { get; set; }
    public double NormalOpacity { get; set; }

    public virtual void Update(DynamicFeature newObj)
    {
        DynamicFeature = newObj;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// The event's handlers, so derived classes raise their own properties on this one event, the
    /// one that bindings and handlers subscribe to.
    /// </summary>
    protected PropertyChangedEventHandler PropertyChangedHandlers => PropertyChanged;
}

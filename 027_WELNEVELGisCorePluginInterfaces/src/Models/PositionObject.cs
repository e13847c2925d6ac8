/*
 * Named map position with an optional id, classification and type. Point raises PropertyChanged
 * when it is replaced, so bound views follow moves; the other properties do not notify.
 */
using System.ComponentModel;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.GisCore.PluginInterfaces.Models
{
  public class PositionObject : INotifyPropertyChanged
  {
    public long? Classification { get; set; }
    public long? Id { get; private set; }
    public string Name { get; private set; }

    private MapPoint _point;
    public MapPoint Point
    {
      get => _point;
      set
      {
        _point = value;
        PropertyChanged.Raise(() => Point);
      }
    }

    public PositionObjectType Type { get; private set; }

    public PositionObject(string name, long? id, MapPoint point, PositionObjectType type = PositionObjectType.Uknown, long? classification = null)
    {
      Id = id;
      // Rebuilds the point in spatial reference 5514 from X and Y only. The input's own spatial
      // reference and any Z are dropped rather than projected, and a null point throws.
      Point = new MapPoint(point.X, point.Y, SpatialReference.Create(5514));
      Type = type;
      Name = name;
      Classification = classification;
    }
    public event PropertyChangedEventHandler PropertyChanged;
  }
}

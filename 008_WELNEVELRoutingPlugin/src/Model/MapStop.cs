/*
 * Holds one route stop's coordinates, kind and label for binding; setting X or Y also announces
 * DisplayCoords, so bound views refresh the combined coordinate text.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.RoutingPlugin.Model;

public class MapStop : INotifyPropertyChanged
{
    private string _displayName;
    private double _x;
    private double _y;

    public double X
    {
        get => _x;
        set
        {
            _x = value;
            PropertyChanged.Raise(() => X);
            // DisplayCoords has no setter of its own, so its change must be raised here and in the
            // Y setter.
            PropertyChanged.Raise(() => DisplayCoords);
        }
    }

    public double Y
    {
        get => _y;
        set
        {
            _y = value;
            PropertyChanged.Raise(() => Y);
            PropertyChanged.Raise(() => DisplayCoords);
        }
    }

    public StopType StopType { get; set; }
    public string DisplayName
    {
        get => _displayName;
        set
        {
            _displayName = value;
            PropertyChanged.Raise(() => DisplayName);
        }
    }
    public string DisplayCoords => $"{X} {Y}";

    public event PropertyChangedEventHandler PropertyChanged;
}

/*
 * Bindable holder for map drawing statistics filled in by MapRenderingViewModel. It holds the
 * last, average, minimum and maximum draw times in seconds, the map's spatial reference ID, a
 * count of recorded draws and per-layer status entries. The time properties are nullable so a
 * reset can blank them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.Expander;

namespace WELNEVEL.JalnoRio.MapRendering;

public class MapRenderingModel: INotifyPropertyChanged
{
    /// <summary>
    /// Plain list of every recorded time since the last reset; it raises no notifications, so the
    /// UI sees only the values derived from it.
    /// </summary>
    public List<double> LastRenderTimes { get; set; } = new();
    private double? _avgRenderTime;
    private double? _lastRenderTime;
    private int _mapSrid;
    private double? _maxRenderTime;
    private double? _minRenderTime;
    private int _count;
    /// <summary>
    /// Observable, so entries the view model adds or clears show up in bound views without further
    /// calls.
    /// </summary>
    public ObservableCollection<LayerStatusInfo> LayerStatusInfos { get; set; }= new();

    public double? AvgRenderTime
    {
        get => _avgRenderTime;
        set
        {
            _avgRenderTime = value;
            PropertyChanged.Raise(() => AvgRenderTime);
        }
    }


    public double? LastRenderTime
    {
        get => _lastRenderTime;
        set
        {
            _lastRenderTime = value;
            PropertyChanged.Raise(() => LastRenderTime);
        }
    }


    public int MapSrid
    {
        get => _mapSrid;
        set
        {
            _mapSrid = value;
            PropertyChanged.Raise(() => MapSrid);
        }
    }


    public double? MaxRenderTime
    {
        get => _maxRenderTime;
        set
        {
            _maxRenderTime = value;
            PropertyChanged.Raise(() => MaxRenderTime);
        }
    }


    public double? MinRenderTime
    {
        get => _minRenderTime;
        set
        {
            _minRenderTime = value;
            PropertyChanged.Raise(() => MinRenderTime);
        }
    }


    public int Count
    {
        get => _count;
        set
        {
            _count = value;
            PropertyChanged.Raise(() => Count);
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}

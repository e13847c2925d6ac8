/*
 * A fading trace point that keeps a fixed X, Y and Id plus a time-to-live counter, which callers
 * lower one step at a time.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.OrGISPlugin.Model.OrFeatures;
public class TracePoint : INotifyPropertyChanged
{
    public long Id { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public int TTL => _ttl;
    public Vehicle MapVehicle { get; set; }
    public event PropertyChangedEventHandler PropertyChanged;

    private int _ttl;

    public TracePoint(double x, double y, int initial, long l)
    {
        X = x;
        Y = y;
        _ttl = initial;
        Id = l;
            
    }
    /// <summary>
    /// Decrements TTL by one and announces the change with no lower bound, so a counter started at
    /// 3 reads -1 after the fourth call; X, Y, Id and MapVehicle change without notification.
    /// </summary>
    public void DoMeOlder()
    {
        _ttl--;
        PropertyChanged.Raise(() => TTL);
    }
}

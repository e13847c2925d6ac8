/*
 * A point on a vehicle's history track, tagged with its track id, a WPF brush and the history
 * position it came from.
 */
using Esri.ArcGISRuntime.Geometry;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using System.Text;
using System.Windows.Media;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using System.ComponentModel;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;

namespace WELNEVEL.OrGISPlugin.Model.OrFeatures;
public class TrackPoint : INotifyPropertyChanged
{
    public long TrackId { get; set; }
    public Brush Color { get; set; }
    public VehicleHistoryPosition Vehicle { get; set; }

    public double X { get; set; }
    public double Y { get; set; }
    public event PropertyChangedEventHandler PropertyChanged;

    public TrackPoint(long trackId, double lon, double lat, Brush color, VehicleHistoryPosition vehicle)
    {
        TrackId = trackId;
        // Longitude goes first and latitude second; the converter's first and second outputs
        // become X and Y, which are set once here and never announced.
        var converted = CoordinateConverter.Convert(new[] { lon, lat });
        X = converted[0];
        Y = converted[1];
        Color = color;
        Vehicle = vehicle;
    }
}

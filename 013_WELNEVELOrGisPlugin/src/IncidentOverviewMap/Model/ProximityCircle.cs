/*
 * Bindable pairing of an incident with a flag telling whether its proximity circle is active. Each
 * setter stores the value and raises PropertyChanged through the Raise extension, even when the
 * value is unchanged.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;


namespace WELNEVEL.OrGISPlugin.IncidentOverviewMap.Model;

public class ProximityCircle : INotifyPropertyChanged
{
    private bool _isActive;
    private MapIncident _incident;

    public bool IsActive
    {
        get => _isActive;
        set
        {
            _isActive = value;
            PropertyChanged.Raise(() => IsActive);
        }
    }

    public MapIncident Incident
    {
        get => _incident; set
        {
            _incident = value;
            PropertyChanged.Raise(() => Incident);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
}

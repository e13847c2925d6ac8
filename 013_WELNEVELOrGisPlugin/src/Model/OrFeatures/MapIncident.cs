/*
 * Read-only map view of an incident: each property reads the matching field of DynamicFeature cast
 * with as to Incident, so DynamicFeature must hold an Incident or any read throws
 * NullReferenceException.
 */
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using System.Runtime.ConstrainedExecution;

namespace WELNEVEL.OrGISPlugin.Model.OrFeatures;
public class MapIncident : MapFeature
{
    public string Address => (DynamicFeature as Incident).Address;
    public string Classification => (DynamicFeature as Incident).Classification;
    public string StateName => (DynamicFeature as Incident).StateName;
    public long State => (DynamicFeature as Incident).State;
    public string ExtentName => (DynamicFeature as Incident).ExtentName;
    public string NisUuid => (DynamicFeature as Incident).NisUuid;
}

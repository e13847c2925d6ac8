/*
 * Contract of an incident overview map: zoom to coordinates or to an incident with an optional
 * scale, set the shown and active incidents, and toggle distance circles.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using System.Collections.Generic;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;

namespace WELNEVEL.OrGISPlugin;
public interface IIncidentOverview
{
    public void ZoomTo(double x, double y, int? scale = null);
    public void ZoomTo(MapIncident incidents, int? scale = null);
    public void SetIncidents(IEnumerable<MapIncident> incidents);
    public void SetActiveIncident(MapIncident incidents);


    bool DistanceCirclesVisible
    {
        get;
        set;
    }
}

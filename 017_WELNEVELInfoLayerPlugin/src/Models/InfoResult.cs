using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping.Popups;

namespace WELNEVEL.InfoLayerPlugin.Models;

/// <summary>
/// What one layer answered to an identify: its features and popups, or the HTML of a WMS
/// GetFeatureInfo.
/// </summary>
public class InfoResult
{
    public string LayerName { get; set; }
    public List<GeoElement> GeoElements { get; set; }
    public List<Popup> Popups { get; set; }
    public string HtmlSource { get; set; }
}

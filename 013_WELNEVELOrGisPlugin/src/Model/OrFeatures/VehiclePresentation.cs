using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

namespace WELNEVEL.OrGISPlugin.Model.OrFeatures;

/// <summary>
/// Map graphics of vehicles drawn straight into an overlay (CAS boats).
/// </summary>
public static class VehiclePresentation
{
    /// <summary>
    /// A graphic at the vehicle's point, the given symbol turned to its bearing; a vehicle without a
    /// point gives a graphic without geometry.
    /// </summary>
    public static Graphic GetOtherVehicle(OtherVehicle vehicle, PictureMarkerSymbol symbol)
    {
        if (symbol != null)
        {
            symbol.Angle = vehicle.Bearing;
        }
        var point = vehicle.Geometry as Point;
        return new Graphic(point == null ? null : new MapPoint(point.X, point.Y), symbol);
    }
}

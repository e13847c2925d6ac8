/*
 * Map feature types for vehicles: MapVehicle reads its values from DynamicFeature as Vehicle,
 * while the AED, FR and MR variants only carry a settable IsStateChange flag.
 */
using GisPublicContracts.IntegrationDTOs.VehicleDTO;

namespace WELNEVEL.OrGISPlugin.Model.OrFeatures;
public class MapVehicle : MapFeature
{
    public string CallSign => (DynamicFeature as Vehicle).CallSign;
    public string StateName => (DynamicFeature as Vehicle).StateName;
    public bool IsStateChange { get; set; }
    public long State => (DynamicFeature as Vehicle).State;
    /// <summary>
    /// Uses null-conditional casts, so a feature that is not a VehicleZZS yields two spaces;
    /// CallSign A1 and Name X give " A1 X".
    /// </summary>
    public string NameVehicleZZS => " " + (DynamicFeature as VehicleZZS)?.CallSign + " " + (DynamicFeature as VehicleZZS)?.Name;
}

public class MapVehicleAED : MapFeature
{
    public bool IsStateChange { get; set; }
}

public class MapVehicleFR : MapFeature
{
    public bool IsStateChange { get; set; }
}

public class MapVehicleMR : MapFeature
{
    public bool IsStateChange { get; set; }
}

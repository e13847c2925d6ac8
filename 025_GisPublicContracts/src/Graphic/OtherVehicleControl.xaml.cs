/*
 * Code-behind for a vehicle control. It also supplies the list of property paths, all under
 * DynamicFeature, that go with it.
 */
using System.Collections.Generic;

namespace GisPublicContracts.Graphic;

public partial class OtherVehicleControl
{
    public OtherVehicleControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A new list is built on every read. Unlike VehicleControl's static list, this one is an
    /// instance member and has no IncidentId path.
    /// </summary>
    public IEnumerable<string> BindingProperties => new List<string>
    {
        "DynamicFeature.Id",
        "DynamicFeature.StateName",
        "DynamicFeature.CallSign",
        "DynamicFeature.Bearing",
        "DynamicFeature.Speed",
    };
}

/*
 * Code-behind for a vehicle control. It exposes a static list of DynamicFeature property paths,
 * which includes IncidentId.
 */
using System.Collections.Generic;

namespace GisPublicContracts.Graphic;

public partial class VehicleControl
{
    public VehicleControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Static, so callers can read it without an instance. A new list is built on every read.
    /// </summary>
    public static IEnumerable<string> BindingProperties => new List<string>
    {
        "DynamicFeature.Id",
        "DynamicFeature.IncidentId",
        "DynamicFeature.StateName",
        "DynamicFeature.CallSign",
        "DynamicFeature.Bearing",
        "DynamicFeature.Speed",
    };
}

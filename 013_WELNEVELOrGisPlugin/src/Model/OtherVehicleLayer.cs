using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.OrGISPlugin.Model;

/// <summary>
/// A vehicle provider from the GisVehicleProvider setting ("id,name"), with the overlay its vehicles are drawn in.
/// </summary>
public class OtherVehicleLayer
{
    public int Id { get; set; }
    public string Name { get; set; }
    public GraphicsOverlay Layer { get; set; }
}

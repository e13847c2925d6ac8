/*
 * Chooses which shape a measurement draws; None turns measuring off.
 */
namespace WELNEVEL.MeasureToolsPlugin.Model
{
    public enum MeasurementMode
    {
        None,
        Line,
        Polygon,
        Circle,
    }
}

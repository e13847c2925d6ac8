/*
 * Exposes one static object through an instance property, so every proxy instance reads the same
 * shared value.
 */
using System.Windows.Controls;

namespace WELNEVEL.SpatialInfoPlugin.Graphics;

public class SpatialInfoProxy
{
    public static object? SpatialInfoStaticInstace;
    public object? SpatialInfoInstance => SpatialInfoStaticInstace;
}

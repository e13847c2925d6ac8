/*
 * Enumerates four stop kinds: start, end, mid and nearest.
 */
namespace WELNEVEL.RoutingPlugin.Model
{
    public enum StopType
    {
        StartStop,
        EndStop,
        MidStop,
        NearestStop
    }
}

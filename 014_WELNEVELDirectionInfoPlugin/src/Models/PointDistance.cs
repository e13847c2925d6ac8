/*
 * Pairs a map point with a nullable distance; DownloadAllFromDb fills only Point.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.DirectionInfoPlugin.Models
{
    public class PointDistance
    {
        public MapPoint Point { get; set; }

        public double? Distance { get; set; }
    }
}

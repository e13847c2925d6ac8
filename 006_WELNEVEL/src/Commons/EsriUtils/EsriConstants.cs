/*
 * Shared spatial references, S-JTSK (EPSG 5514) and WGS 84 (EPSG 4326), plus one extent in S-JTSK.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.Commons.EsriUtils
{
    public class EsriConstants
    {
        public static readonly SpatialReference SpatialReferenceSjtsk = SpatialReference.Create(5514);
        /// <summary>
        /// Declared after SpatialReferenceSjtsk because static initializers run in textual order.
        /// </summary>
        public static readonly Envelope FullCrExtent = new Envelope(-914484, -1236842, -406483, -926485, SpatialReferenceSjtsk);

        public static readonly SpatialReference SpatialReferenceWgs84 = SpatialReference.Create(4326);
    }
}

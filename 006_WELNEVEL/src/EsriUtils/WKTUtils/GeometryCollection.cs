/*
 * A plain list of Esri geometries that adds no members.
 */
using System.Collections.Generic;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.EsriUtils.WKTUtils
{
    public class GeometryCollection:List<Geometry>
    {
    }
}

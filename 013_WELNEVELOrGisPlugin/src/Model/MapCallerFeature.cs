/*
 * Wraps a caller as an Esri Graphic placed at the caller's point, storing the name and number in
 * the graphic's Attributes under "Name" and "Number".
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using WELNEVEL.OrGISPlugin.Utils;

namespace WELNEVEL.OrGISPlugin.Model
{
    public class MapCallerFeature : Graphic
    {
        public MapPoint MapPoint { get => Geometry as MapPoint; set => Geometry = value; }

        public string FullName
        {
            get { return Attributes["Name"] as string; }
            set { Attributes["Name"] = value; }
        }

        public string Number
        {
            get { return Attributes["Number"] as string; }
            set { Attributes["Number"] = value; }
        }

        public MapCallerFeature(Caller c, MarkerSymbol s, SpatialReference sr)
        {
            // The caller's geometry is cast to a Point and converted into the given spatial
            // reference before being set as the graphic geometry.
            MapPoint = Helper.MapPointFromPoint(c.Geometry as Point, sr);
            Geometry = MapPoint;
            Symbol = s;
            FullName = c.FullName;
            Number = c.Number;
        }
    }
}

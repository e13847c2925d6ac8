/*
 * Holds a deserialized JSON query result whose features carry polygon rings as nested coordinate
 * lists, and turns them into map graphics. Deserialization fills features, then RefreshData must
 * be called before Graphics is read. RefreshData builds one Polygon per feature, drawn with a cyan
 * diagonal-cross fill and a blue outline of width 2.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using System.Collections.Generic;
using System.Drawing;

namespace WELNEVEL.GPPlugin.Models
{
    public class GPVisibilityObject
    {
        public List<GPVisibilityFeature> features;

        public class GPVisibilityFeature
        {
            public GPVisibilityPolygon geometry;

            public class GPVisibilityPolygon
            {
                /// <summary>
                /// Each ring is a list of points and each point is a list of numbers. Only the
                /// first two numbers (x, y) are read, so any z or m value is dropped.
                /// </summary>
                public List<List<List<double>>> rings;
            }
        }

        private List<Graphic> _graphics;
        /// <summary>
        /// Null until RefreshData runs. Each call replaces the list instead of adding to it.
        /// </summary>
        public List<Graphic> Graphics => _graphics;

        public GPVisibilityObject()
        {

        }

        public void RefreshData(SpatialReference spatialReference)
        {
            _graphics = new List<Graphic>();
            // Throws if features is null, as happens when the JSON has no features key.
            for (int i = 0; i < features.Count; i++)
            {
                List<List<List<double>>> rings = features[i].geometry.rings;
                List<List<MapPoint>> resultRings = new List<List<MapPoint>>();
                for (int l = 0; l < rings.Count; l++)
                {
                    List<List<double>> coords = rings[l];
                    List<MapPoint> resultCoords = new List<MapPoint>();
                    for (int p = 0; p < coords.Count; p++)
                    {
                        List<double> coord = coords[p];
                        // A point with fewer than two numbers throws here. For example, [10.5,
                        // 20.1, 3] gives x = 10.5 and y = 20.1, and the 3 is dropped.
                        MapPoint mapPoint = new MapPoint(coord[0], coord[1], spatialReference);
                        resultCoords.Add(mapPoint);
                    }
                    resultRings.Add(resultCoords);
                }
                SimpleLineSymbol ls = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Blue, 2);
                SimpleFillSymbol simpleFillSymbol = new SimpleFillSymbol(SimpleFillSymbolStyle.DiagonalCross, Color.Cyan, ls);
                Polygon polygon = new Polygon(resultRings, spatialReference);
                _graphics.Add(new Graphic(polygon, simpleFillSymbol));
            }
        }
    }
}

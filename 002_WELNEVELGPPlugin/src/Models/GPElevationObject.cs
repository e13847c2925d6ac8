/*
 * Models the elevation profile JSON returned by the result service query and derives display data
 * from it. Newtonsoft fills features. RefreshData then reads the first path of the first feature
 * and computes per-point graph data, height extremes, total ascent and descent, and colored line
 * graphics. The lines split wherever the trend changes between rising, falling and flat, and
 * markers are added for the lowest and highest points. GetMapPoint maps a graph index back to its
 * map location.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.GPPlugin.Models
{
    public class GPElevationObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Filled by deserialization from the JSON features array; only its first element is used.
        /// </summary>
        public List<GPElevationFeature> features;
        private ObservableCollection<ElevationPoint> _graphData;
        private List<MapPoint> _mapPoints;
        private List<Graphic> _graphics;
        private double _maxHeight;
        private double _minHeight;
        private double _totalAscend;
        private double _totalDescend;
        /// <summary>
        /// Null until RefreshData has run past its early returns.
        /// </summary>
        public List<Graphic> Graphics { get { return _graphics; } }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ElevationPoint> GraphData
        {
            get { return _graphData; }
            set
            {
                _graphData = value;
                PropertyChanged.Raise(() => GraphData);
            }
        }

        public double MaxHeight
        {
            get { return _maxHeight; }
            set
            {
                _maxHeight = value;
                PropertyChanged.Raise(() => MaxHeight);
            }
        }

        public double MinHeight
        {
            get { return _minHeight; }
            set
            {
                _minHeight = value;
                PropertyChanged.Raise(() => MinHeight);
            }
        }

        public double TotalAscend
        {
            get { return _totalAscend; }
            set
            {
                _totalAscend = value;
                PropertyChanged.Raise(() => TotalAscend);
            }
        }

        public double TotalDescend
        {
            get { return _totalDescend; }
            set
            {
                _totalDescend = value;
                PropertyChanged.Raise(() => TotalDescend);
            }
        }

        public GPElevationObject()
        {

        }

        /// <summary>
        /// Indexes match GraphData because the same loop adds one entry per vertex to each; before
        /// RefreshData the list is null.
        /// </summary>
        public MapPoint GetMapPoint(int index)
        {
            return _mapPoints[index];
        }

        public void RefreshData(SpatialReference spatialReference)
        {
            // A missing feature or path returns early and leaves all values from any earlier run
            // in place.
            var data = features.FirstOrDefault();
            if (data == null)
                return;
            var paths = data.geometry.paths.FirstOrDefault();
            if (paths == null)
                return;

            _mapPoints = new List<MapPoint>();

            ObservableCollection<ElevationPoint> tmp = new ObservableCollection<ElevationPoint>();

            // The extremes start at opposite limits so the first vertex sets both; with no
            // vertices MinHeight stays double.MaxValue and both marker points stay null.
            TotalAscend = TotalDescend = 0;
            MinHeight = double.MaxValue;
            MaxHeight = double.MinValue;
            MapPoint maxMapPoint = null;
            MapPoint minMapPoint = null;

            List<MapPoint> list = new List<MapPoint>();
            // Holds the trend of the step from the previous vertex to the current one; it is null
            // only before the first comparison.
            int? ascendDescendFlag = null;// 1 stoupani, -1 klesani, null neznama odchylka

            _graphics = new List<Graphic>();

            List<List<MapPoint>> greenLine = new List<List<MapPoint>>();
            List<List<MapPoint>> redLine = new List<List<MapPoint>>();
            List<List<MapPoint>> blueLine = new List<List<MapPoint>>();

            for (int i = 0; i < paths.Count; i++)
            {
                var path = paths[i];
                // Each vertex is read as x, y, then height at index 2 and distance at index 3,
                // matching the Z and M values the query requests.
                var mapPoint = new MapPoint(path[0], path[1], spatialReference);
                _mapPoints.Add(mapPoint);

                var distance = path[3];
                var height = path[2];

                if (height < MinHeight)
                {
                    MinHeight = height;
                    minMapPoint = mapPoint;
                }

                if (height > MaxHeight)
                {
                    MaxHeight = height;
                    maxMapPoint = mapPoint;
                }

                // The vertex is added before any flush, so a closed run ends on this vertex and
                // the next run starts from it, which keeps the colored lines joined.
                list.Add(mapPoint);

                // we will add new line for every next change between descending and ascending and for first and last point
                if (i == paths.Count - 1)
                {
                    //ukladame aktualni linii protoze jde o posledni point
                    if (ascendDescendFlag > 0)
                    {
                        // On the last vertex the open run is stored under the trend of its final
                        // step; a single-vertex path has a null trend, which fails both
                        // comparisons and lands in blue.
                        greenLine.Add(list);
                    }
                    else if (ascendDescendFlag < 0)
                    {
                        redLine.Add(list);
                    }
                    else
                    {
                        blueLine.Add(list);
                    }

                    ascendDescendFlag = null;
                    list = new List<MapPoint>();
                }
                else
                {
                    // aktualni a nasledujici pointy pro vypocet stoupani, klesani
                    var p2 = paths[i + 1];
                    var mapPoint2 = new MapPoint(p2[0], p2[1], spatialReference);
                    var distance2 = p2[3];
                    var height2 = p2[2];
                    var heightDiff = height2 - height;

                    int flag = 0;
                    // Every difference counts toward the totals, while only steps beyond 0.5
                    // change the color. Example: heights 100, 101, 101.2, 100 give ascent 1.2 and
                    // descent 1.2, with green p0–p1, blue p1–p2 and red p2–p3.
                    if (heightDiff > 0) { TotalAscend += heightDiff; }
                    else { TotalDescend += System.Math.Abs(heightDiff); }
                    if (heightDiff > 0.5) flag = 1; //stoupani
                    else if (heightDiff < -0.5) flag = -1;  // klesani
                    else flag = 0; // hodnota mene nez pul metru neni zaznamena

                    // A run is flushed only when a known trend changes; consecutive steps with the
                    // same flag keep extending the same list.
                    if (ascendDescendFlag != null)
                    {
                        if (flag != ascendDescendFlag)
                        {
                            if (ascendDescendFlag > 0)
                            {
                                greenLine.Add(list);
                            }
                            else if (ascendDescendFlag < 0)
                            {
                                redLine.Add(list);
                            }
                            else
                            {
                                blueLine.Add(list);
                            }

                            list = new List<MapPoint>();
                            list.Add(mapPoint);
                        }
                    }

                    ascendDescendFlag = flag;
                }

                // For the graph, distance is truncated to a whole number and stored as text, and
                // height is truncated to an int.
                tmp.Add(new ElevationPoint { Distance = ((int)distance).ToString(), Height = (int)height });
            }

            // vytvorit graficke featury a nastavit jim styl
            Polyline green = new Polyline(greenLine, spatialReference);
            // Each color becomes one multipart polyline whose parts are the collected runs; a
            // color with no runs gives an empty polyline.
            Polyline red = new Polyline(redLine, spatialReference);
            Polyline blue = new Polyline(blueLine, spatialReference);

            SimpleLineSymbol greenSymbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Green, 2.0);
            SimpleLineSymbol redSymbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Red, 2.0);
            SimpleLineSymbol blueSymbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Blue, 2.0);

            _graphics.Add(new Graphic(green, greenSymbol));
            _graphics.Add(new Graphic(red, redSymbol));
            _graphics.Add(new Graphic(blue, blueSymbol));

            // The lowest point gets a green triangle rotated 180 degrees to point down, and the
            // highest gets an upward red triangle.
            var minSymbol = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Triangle, Color.Green, 20) { Angle = 180.0, Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 2) };
            var maxSymbol = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Triangle, Color.Red, 20) { Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 2) };
            _graphics.Add(new Graphic(minMapPoint, minSymbol));
            _graphics.Add(new Graphic(maxMapPoint, maxSymbol));

            // Assigned last, so listeners receive the complete point list.
            GraphData = tmp;
        }

        /// <summary>
        /// Shape of one JSON feature: geometry.paths is a list of paths, each a list of vertices,
        /// each a list of numbers.
        /// </summary>
        public class GPElevationFeature
        {
            public GPElevationLine geometry;

            public class GPElevationLine
            {
                public List<List<List<double>>> paths;
            }

        }

        /// <summary>
        /// One graph sample per vertex, in path order.
        /// </summary>
        public class ElevationPoint
        {
            public string Distance { get; set; }
            public int Height { get; set; }
        }
    }
}

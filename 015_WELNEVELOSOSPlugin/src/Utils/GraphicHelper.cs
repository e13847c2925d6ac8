using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.OSOSPlugin.Utils
{
	/// <summary>This is a helper class for Graphic.</summary>
	[ComVisible(false)]
	public static class GraphicHelper
	{
		/// <summary>
		/// In map units; coordinates within 0.01 of zero are treated as unset.
		/// </summary>
		public const double ZeroDistTolerance = 0.01;

		/// <summary>Determines whether the coordinates differ from zero.</summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <returns><c>true</c> if both coordinates are non-zero; otherwise, <c>false</c>.</returns>
		public static bool MapPointHasValue(double x, double y)
		{
			// Both must be non-zero, so (0.005, 500) counts as no value.
			return Math.Abs(x) > ZeroDistTolerance && Math.Abs(y) > ZeroDistTolerance;
		}

		/// <summary>Determines whether the point exists and its coordinates differ from zero.</summary>
		/// <param name="pnt">The point.</param>
		/// <returns><c>true</c> if the point has a value; otherwise, <c>false</c>.</returns>
		public static bool MapPointHasValue(MapPoint pnt)
		{
			return pnt != null && Math.Abs(pnt.X) > ZeroDistTolerance && Math.Abs(pnt.Y) > ZeroDistTolerance;
		}

		/// <summary>Clone graphic shallow with some property.</summary>
		/// <param name="g">Graphic.</param>
		/// <param name="attrib">Property.</param>
		/// <returns>Graphic.</returns>
		public static Graphic CloneGraphic(Graphic g, string attrib)
		{
			// Geometry and symbol are shared with the source, and only the one named attribute is
			// copied.
			Graphic gr = new Graphic
			{
				Geometry = g.Geometry,
				Symbol = g.Symbol
			};
			if (!string.IsNullOrEmpty(attrib))
			{
				gr.Attributes[attrib] = g.Attributes[attrib];
			}

			return gr;
		}

		/// <summary>Clones the graphic deep.</summary>
		/// <param name="g">The graphic.</param>
		/// <param name="attrib">The attribute.</param>
		/// <returns></returns>
		public static Graphic CloneGraphicDeep(Graphic g, string attrib)
		{
			// The JSON round trip gives an independent geometry; the symbol is not copied.
			Graphic gr = new Graphic();
			var j = g.Geometry.ToJson();
			gr.Geometry = Geometry.FromJson(j);
			if (!string.IsNullOrEmpty(attrib))
			{
				gr.Attributes[attrib] = g.Attributes[attrib];
			}

			return gr;
		}

		/// <summary>Calculates the euclidean distance in between two MapPoints.</summary>
		/// <param name="p1">First point.</param>
		/// <param name="p2">Second point.</param>
		/// <returns>Distance.</returns>
		public static double CalcDist(MapPoint p1, MapPoint p2)
		{
			// Example: (0,0) and (3,4) give 5.
			var yDif = p1.X - p2.X;
			var xDif = p1.Y - p2.Y;
			return Math.Sqrt(yDif * yDif + xDif * xDif);
		}

		/// <summary>Comares the specified g.</summary>
		/// <param name="g">The g.</param>
		/// <param name="mapPoint">The map point.</param>
		/// <returns>Compare.</returns>
		public static int CompareTo(Geometry g, MapPoint mapPoint)
		{
			if (g == null || mapPoint == null)
			{
				return 0;
			}

			// A distance is never negative, so this returns 1 for any separation and 0 only when
			// the centre coincides.
			var qwe = CalcDist(g.Extent.GetCenter(), mapPoint);

			if (qwe > 0)
			{
				return 1;
			}

			if (qwe < 0)
			{
				return -1;
			}

			return 0;
		}

		/// <summary>Finds the nearest graphic.</summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="mapPoint">The map point.</param>
		/// <returns>Nearest graphic.</returns>
		public static Graphic FindNearestGraphic(IEnumerable<Graphic> graphics, MapPoint mapPoint)
		{
			// Expects MapPoint geometries. The first graphic replaces the 99999 start value, and
			// on a tie the earlier graphic stays.
			Graphic result = null;
			var oldDist = 99999.0;
			if (graphics == null)
			{
				return null;
			}

			foreach (Graphic graphic in graphics)
			{
				if (result == null)
				{
					result = graphic;
					oldDist = CalcDist(result.Geometry as MapPoint, mapPoint);
				}
				else
				{
					var distance = CalcDist(graphic.Geometry as MapPoint, mapPoint);
					if (distance < oldDist)
					{
						result = graphic;
						oldDist = distance;
					}
				}
			}

			return result;
		}

		/// <summary>Simplifies the circle.</summary>
		/// <param name="circle">The circle.</param>
		/// <returns></returns>
		/// <remarks>It's not needed (circle doesn't have bordering points), polyline edits it well.</remarks>
		public static Polygon SimplifyCircle(Polygon circle)
		{
			return null;
		}

		/// <summary>Use the Douglas-Peucker algorithm to reduce the number of layerPoints in a curve that are approximately collinear.</summary>
		/// <param name="points">Points.</param>
		/// <param name="tolerance">Tolerance.</param>
		/// <returns>Simplified layerPoints.</returns>
		public static List<MapPoint> DouglasPeuckerReduction(List<MapPoint> points, double tolerance)
		{
			if (points == null || points.Count < 3)
			{
				// Fewer than three points return the same list instance.
				return points;
			}

			int firstPoint = 0;
			var lastPoint = points.Count - 1;
			var pointIndexsToKeep = new List<int> {firstPoint, lastPoint};

			// For a closed ring A,B,C,A the baseline becomes A to C, so its length is not zero.
			while (lastPoint > firstPoint && points[firstPoint].Equals(points[lastPoint]))
			{
				// 'lastPoint' is my 'unmoving' point, so I need to move it to the last point in case the loop is its on first point.
				--lastPoint;
			}

			if (lastPoint > firstPoint && lastPoint != points.Count - 1)
			{
				pointIndexsToKeep.Add(lastPoint);
			}

			DouglasPeuckerReduction(points, firstPoint, lastPoint, tolerance, ref pointIndexsToKeep);

			// Indices are added in recursion order; sorting restores the path order.
			pointIndexsToKeep.Sort();
			return pointIndexsToKeep.Select(index => points[index]).ToList();
		}

		private static void DouglasPeuckerReduction(IList<MapPoint> points, int firstPoint, int lastPoint, double tolerance, ref List<int> pointIndexsToKeep)
		{
			double maxDistance = 0;
			int indexFarthest = 0;

			for (int index = firstPoint; index < lastPoint; index++)
			{
				double distance = PerpendicularDistance(points[firstPoint], points[lastPoint], points[index]);
				if (distance > maxDistance)
				{
					maxDistance = distance;
					indexFarthest = index;
				}
			}

			// indexFarthest stays 0 when no point lies off the baseline.
			if (maxDistance > tolerance && indexFarthest != 0)
			{
				//Add the largest point that exceeds the tolerance
				pointIndexsToKeep.Add(indexFarthest);

				// The farthest point is the shared endpoint of both halves.
				DouglasPeuckerReduction(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep);
				DouglasPeuckerReduction(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
			}
		}

		/// <summary>
		/// Height of the triangle from the shoelace area: 2 * area / base. For (0,0)-(4,0) and
		/// point (2,3): area 6, base 4, height 3. Coincident endpoints give base 0 and NaN.
		/// </summary>
		public static double PerpendicularDistance(MapPoint point1, MapPoint point2, MapPoint point)
		{
			//Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)|   *Area of triangle
			//Base = v((x1-x2)²+(y1-y2)²)                               *Base of Triangle*
			//Area = .5*Base*H                                          *Solve for height
			//Height = Area/.5/Base

			double area = Math.Abs(0.5 * (point1.X * point2.Y + point2.X * point.Y + point.X * point1.Y - point2.X * point1.Y - point.X * point2.Y - point1.X * point.Y));
			double bottom = Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
			double height = area / bottom * 2;

			return height;
		}
	}
}

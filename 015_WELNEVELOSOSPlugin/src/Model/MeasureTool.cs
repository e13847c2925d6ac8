using System;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.EsriUtils;

using System.Windows;

namespace WELNEVEL.OSOSPlugin.Model;

/// <summary>
/// Builds the measurement labels for drawn geometries and formats lengths and areas in the selected
/// units; MapVisualizer owns the label graphics.
/// </summary>
public class MeasureTool 
{
    private MapVisualizer _mapVisualizer;

    private DistanceEnum _selectedDistanceType;
    /// <summary>
    /// Typ zobrazování vzdáleností. Pokud je nastaveno Kilometre zobrazují se veškeré vzdalenost v km (1 1/2 km).
    /// Pokud je nastaveno Metre zobrazují se veškeré vzdalenost v m(2500 m).
    /// Pokud je nastaveno Auto zobrazují se vzdustové vzdalenost v m do 1 km a do hoda v km.
    /// </summary>
    public DistanceEnum SelectedDistanceType
    {
        get => _selectedDistanceType;
        set
        {
            _selectedDistanceType = value;
          
        }
    }

    private SquareDistanceEnum _selectedSquareDistanceType;

    /// <summary>
    /// Typ zobrazování ploch.
    /// </summary>
    public SquareDistanceEnum SelectedSquareDistanceType
    {
        get => _selectedSquareDistanceType;
        set
        {
            _selectedSquareDistanceType = value;
          
        }
    }

    private const string SuperScriptTwo = "²";
    public MeasureTool(MapVisualizer mapVisualizer)
    {
        _mapVisualizer = mapVisualizer;
    }
    /// <summary>
    /// Vymaže všechny popisky navázané k prvku bodu linie nebo polygonu. Kolekci popisků reprezentuje graphicsoverlay ve kterém se nachází prvek k němu navázanou skupinou v kteréé se mohu nacházet popisky pouze k tomuto prvku.
    /// </summary>
    /// <param name="id">Unikátní identifikátor prvku v celé kolekci reprezentovanou slovníkem</param>
    public void RemoveMeasures(Guid id)
    {
        _mapVisualizer.RemoveMeasures(id);
    }
    /// <summary>
    ///  Vymaže všechny popisky navázané k prvku bodu linie nebo polygonu. Kolekci popisků reprezentuje graphicsoverlay ve kterém se nachází prvek k němu navázanou skupinou v kteréé se mohu nacházet popisky pouze k tomuto prvku.
    /// </summary>
    /// <param name="graphic">Grafický element jehož popisky budou odstraněny na vstupu může být chybný prvek v tomto případě metoda končí.</param> 
    public void RemoveMeasures(Graphic graphic)
    {
        if (_mapVisualizer.TryGetGraphicId(graphic, out var id))
        {
            RemoveMeasures(id);
        }
    }

    /// <summary>
    /// Vytvoří popisky grafického prvku parent guid nastaveno na hodnotu null.
    /// Rozlišuje zda je prvek bod, linie a nebo polygon. U prvku bod nevytváří popisek, u linie vytváří
    /// popisek s délkou každého segmentu a celkovou délkou rozpadlou dle segmentů a u polygonu vytvoří popisek obvodu
    /// u každé hrany polygonu a obsahu polygudu.
    /// </summary>
    public void CreateMeasure(Graphic graphic)
    {
        if (_mapVisualizer.TryGetGraphicId(graphic, out var id))
        {
            CreateMeasure(id, graphic.Geometry);
        }
    }

    /// <summary>
    /// Same labels as CreateMeasure, but drawn as help graphics with no parent id, so they are not
    /// tied to any stored graphic.
    /// </summary>
    public void CreateTemporaryMeasure(Geometry geometry)
    {
        //Linie
        if (geometry is Polyline polyline)
        {
            double allDistance = 0;
            // Fallback anchor for the total label; it is overwritten with the last segment end, so
            // it only stays at the extent center when the polyline has no segments.
            var end = polyline.Extent.GetCenter();
            polyline.Parts.ForEach(collection =>
            {
                //Kreslím sam
                for (int i = 0; i < collection.Count; i++)
                {
                    var a = collection[i].StartPoint;
                    var b = collection[i].EndPoint;
                    var distance = GetDistancePoints(a, b);
                    allDistance = allDistance + distance;
                    _mapVisualizer.CreateLabelHelpGraphic(GetCenterOfPoints(a, b), GetDistanceText(distance), GetAngleBetweenPoints(a, b));
                    end = b;
                }
            });
            
            // The total uses GeometryEngine.Length rather than the summed planar segment
            // distances, so it can differ slightly from the sum of the segment labels.
            _mapVisualizer.CreateLabelHelpGraphic(end, $"Celkem: {GetDistanceText(GeometryEngine.Length(polyline))}");
            
            return;
        }
        //Polygony
        if (geometry is Polygon polygon)
        {
            double allDistance = 0;
            // For polygons, the summed segment distances become the perimeter, so every ring,
            // holes included, adds to it.
            polygon.Parts.ForEach(collection =>
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    var a1 = collection[i].StartPoint;
                    var b1 = collection[i].EndPoint;
                    var distance2 = GetDistancePoints(a1, b1);
                    allDistance = allDistance + distance2;
                    _mapVisualizer.CreateLabelHelpGraphic(GetCenterOfPoints(a1, b1), GetDistanceText(distance2), GetAngleBetweenPoints(a1, b1));
                }
            });
            // The area is cast to float before Math.Abs, so large areas lose precision. Abs keeps
            // the label positive whatever the ring orientation.
            var squareArea = Math.Abs((float)GeometryEngine.Area(polygon));
            var xxt = GeometryEngine.Length(polygon);
            string text = 
                $"Obvod: {GetDistanceText(allDistance)}\nObsah: {GetDistanceSquareText(squareArea)}";
            // LabelPoint is used because it falls inside the polygon, unlike the extent center of
            // a concave shape.
            _mapVisualizer.CreateLabelHelpGraphic(GeometryEngine.LabelPoint(polygon), text);
        }
    }

    /// <summary>
    /// Creates labels tied to parentId so RemoveMeasures(parentId) can delete them together. Points
    /// get no label.
    /// </summary>
    public void CreateMeasure(Guid parentId, Geometry geometry)
    {
        //Linie
        if (geometry is Polyline polyline)
        {
            double allDistance = 0;
            var end = polyline.Extent.GetCenter();
            polyline.Parts.ForEach(collection =>
            {
                //Kreslím sam

                for (int i = 0; i < collection.Count; i++)
                {
                    var a = collection[i].StartPoint;
                    var b = collection[i].EndPoint;
                    var distance = GetDistancePoints(a, b);
                    allDistance = allDistance + distance;
                    _mapVisualizer.LabelGraphic(GetCenterOfPoints(a, b), GetDistanceText(distance), GetAngleBetweenPoints(a, b), parentId);
                    end = b;
                }
            });
            
            // Angle 0 keeps the total label horizontal.
            _mapVisualizer.LabelGraphic(end, $"Celkem: {GetDistanceText(GeometryEngine.Length(polyline))}",0,parentId);
            
            return;
        }
        //Polygony
        if (geometry is Polygon polygon)
        {
            double allDistance = 0;
            polygon.Parts.ForEach(collection =>
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    var a1 = collection[i].StartPoint;
                    var b1 = collection[i].EndPoint;
                    var distance2 = GetDistancePoints(a1, b1);
                    allDistance = allDistance + distance2;
                    _mapVisualizer.LabelGraphic(GetCenterOfPoints(a1, b1), GetDistanceText(distance2), GetAngleBetweenPoints(a1, b1),parentId);
                }
            });
            var squareArea = Math.Abs((float)GeometryEngine.Area(polygon));
            var xxt = GeometryEngine.Length(polygon);
            string text = 
                $"Obvod: {GetDistanceText(allDistance)}\nObsah: {GetDistanceSquareText(squareArea)}";
            _mapVisualizer.LabelGraphic(GeometryEngine.LabelPoint(polygon), text,0,parentId);
            
        }
    }
    
    public void ClearHelpMeasure()
    {
        _mapVisualizer.ClearHelpMeasure();
    }

    /// <summary>
    /// Updates the rubber-band help line to the cursor position and relabels each of its segments.
    /// A null graphic means there is no help line, so nothing is labelled.
    /// </summary>
    public void UpdateHelpMeasureLine(MapPoint position)
    {
        var helpMeasureGraphic = _mapVisualizer.CreateOrUpdateHelpMeasureLine(position);
        if (helpMeasureGraphic != null)
        {   
            //Labely
            if (helpMeasureGraphic.Geometry is Polyline )
            {
                var polyline = (Polyline)helpMeasureGraphic.Geometry;
                foreach (var collection in polyline.Parts)
                {
                    foreach (Segment segment in collection)
                    {
                        
                        
                        var startPoint = segment.StartPoint;
                        var endPoint = segment.EndPoint;
                        var distance = GetDistancePoints(startPoint, endPoint);
                        // Empty guid and size 18 mark this as a help label, not owned by any
                        // stored graphic.
                        _mapVisualizer.UpdateLabelHelpGraphic(GetCenterOfPoints(startPoint, endPoint), GetDistanceText(distance), GetAngleBetweenPoints(startPoint, endPoint),Guid.Empty,0,null,18);
                    }
                }
            }
        }
    }
    
    
    /// <summary>
    /// Removes the old labels before creating new ones, so an edited graphic never keeps labels
    /// from its previous shape.
    /// </summary>
    private void RemeasureGraphic(Graphic graphic)
    {
        if (_mapVisualizer.TryGetGraphicId(graphic, out var id))
        {
            _mapVisualizer.RemoveMeasures(id);
            CreateMeasure(id,graphic.Geometry);
        }
    }
    /// <summary>
    /// Auto switches to km only above 1000, so exactly 1000 shows "1000 m" and 1500 shows "1.5 km".
    /// Unknown enum values fall back to Auto.
    /// </summary>
    private string GetDistanceText(double distance)
    {
        switch (SelectedDistanceType)
        {
            case DistanceEnum.Metre:
                return $"{System.Math.Round(distance, 2)} m";
            case DistanceEnum.Kilometre:
                return $"{System.Math.Round(distance /1000, 2)} km";
            case DistanceEnum.Auto:
                return distance > 1000 ? $"{System.Math.Round(distance /1000, 2)} km" : $"{Math.Round(distance, 2)} m";
        }
        return distance > 1000 ? $"{System.Math.Round(distance /1000, 2)} km" : $"{Math.Round(distance, 2)} m";

    }
    //SquareDistanceEnum
    private string GetDistanceSquareText(double distance)
    {
        switch (SelectedSquareDistanceType)
        {
            case SquareDistanceEnum.SquareMetre:
                return $"{System.Math.Round(distance, 2)} m{SuperScriptTwo}";
            case SquareDistanceEnum.Acre:
                // Divides by 100, which matches the are symbol "a", not an acre.
                return $"{System.Math.Round(distance /100, 2)} a";
            case SquareDistanceEnum.Hectare:
                return $"{System.Math.Round(distance /10000, 2)} ha";
            case SquareDistanceEnum.SquareKilometre:
                return $"{System.Math.Round(distance /(1000000), 2)} km{SuperScriptTwo}";
            case SquareDistanceEnum.Auto:
                return distance > 1000000 ? $"{System.Math.Round(distance /1000000, 2)} km{SuperScriptTwo}" : distance > 10000 ? $"{System.Math.Round(distance /10000, 2)} ha" : distance > 100 ? $"{System.Math.Round(distance /100, 2)} a" : $"{System.Math.Round(distance, 2)} m{SuperScriptTwo}" ;
        }
        return distance > 1000000 ? $"{System.Math.Round(distance /1000000, 2)} km{SuperScriptTwo}" : distance > 10000 ? $"{System.Math.Round(distance /10000, 2)} ha" : distance > 100 ? $"{System.Math.Round(distance /100, 2)} a" : $"{System.Math.Round(distance, 2)} m{SuperScriptTwo}" ;
    }

    /// <summary>
    /// Planar Euclidean distance in map units, so it equals metres only in a projected metric
    /// spatial reference.
    /// </summary>
    private double GetDistancePoints(MapPoint p1, MapPoint p2)
    {
        return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
    }

    /// <summary>
    /// Angle of the segment against the x axis, folded into [-90, 90) so the label text is never
    /// upside down. Example: 135° becomes -45°.
    /// </summary>
    private double GetAngleBetweenPoints(MapPoint p1, MapPoint p2)
    {   
        var v1 = new System.Windows.Vector(p1.X - p2.X, p1.Y - p2.Y);
        var v2 = new System.Windows.Vector(1, 0);
        double rotationAngle = System.Windows.Vector.AngleBetween(v1, v2);
        
        if (rotationAngle >= 90.0)
            rotationAngle -= 180.0;
        
        if (rotationAngle < -90.0 && rotationAngle >= -180.0)
            rotationAngle += 180.0;
        
        return Math.Round(rotationAngle);
    }

    /// <summary>
    /// Midpoint of the segment. It has no spatial reference, so it assumes the label overlay uses
    /// the map's.
    /// </summary>
    private MapPoint GetCenterOfPoints(MapPoint p1, MapPoint p2)
    {
        double centerX = ((p2.X + p1.X));
        double centerY = ((p2.Y + p1.Y));
        return new MapPoint(centerX/2, centerY/2);
    }
}

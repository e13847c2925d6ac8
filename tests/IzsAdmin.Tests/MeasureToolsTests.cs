using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.MeasureToolsPlugin;
using WELNEVEL.MeasureToolsPlugin.Model;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 020 measuring: MapVisualizer and the MeasureModel the container hands it, driven the way MeasureToolsViewModel drives
/// them on a click (a point added, then the line or polygon redrawn) and on a move. The view model's mouse handlers take
/// WPF event arguments, so they are not run here; the map plugin is not registered, so the overlay goes nowhere.
/// </summary>
public class MeasureToolsTests
{
    static MapPoint Jtsk(double x, double y) => new(x, y, SpatialReference.Create(5514));

    [Fact]
    public void Clicked_points_give_the_distance_and_a_closed_polygon_its_area_and_perimeter()
    {
        using var services = new ServiceCollection().AddSingleton<MeasureModel>().AddSingleton<MapVisualizer>().BuildServiceProvider();
        var model = services.GetRequiredService<MeasureModel>();
        var visualizer = services.GetRequiredService<MapVisualizer>();
        model.OnImportsSatisfied();
        visualizer.OnImportsSatisfied();
        string Label(int index) => ((TextSymbol)visualizer.MeasureGraphicsOverlay.Graphics[index].Symbol).Text;

        model.MeasurementMode = MeasurementMode.Line;
        foreach (var point in new[] { Jtsk(-740000, -1050000), Jtsk(-739400, -1049200), Jtsk(-739400, -1047200) })
        {
            model.MapPointsToDraw.Add(point);
            visualizer.UpdatePolyline();
        }
        Assert.Equal(3000, model.CompleteDistanceInMeters);
        Assert.Equal("3 km", Label(3));
        // The rubber line adds the segment to the cursor.
        visualizer.UpdateRubberPolyline(Jtsk(-739400, -1046200));
        Assert.Equal("4 km", Label(3));

        // A new mode starts empty; three corners clicked and the cursor on the fourth close a 100 m square.
        model.MeasurementMode = MeasurementMode.Polygon;
        Assert.Empty(model.MapPointsToDraw);
        foreach (var point in new[] { Jtsk(-740000, -1050000), Jtsk(-739900, -1050000), Jtsk(-739900, -1049900) })
        {
            model.MapPointsToDraw.Add(point);
            visualizer.UpdatePolygon();
        }
        visualizer.UpdatePolygon(Jtsk(-740000, -1049900));
        Assert.Equal("1 ha\nObvod: 400 m", Label(4));
    }
}

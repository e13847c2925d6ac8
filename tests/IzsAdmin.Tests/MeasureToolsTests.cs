using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.MeasureToolsPlugin.Model;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 020 measuring: the measurement's state in MeasureModel. The view model (map events, ribbon) and the drawing
/// need WPF, so they are not run here.
/// </summary>
public class MeasureToolsTests
{
    [Fact]
    public void A_new_mode_starts_an_empty_measurement_and_the_same_mode_keeps_the_points()
    {
        var model = new MeasureModel { MeasurementMode = MeasurementMode.Line };
        model.MapPointsToDraw.Add(new MapPoint(0, 0));
        model.CompleteDistanceInMeters = 120;

        model.MeasurementMode = MeasurementMode.Line;
        Assert.Single(model.MapPointsToDraw);
        Assert.Equal(120, model.CompleteDistanceInMeters);

        model.MeasurementMode = MeasurementMode.Polygon;
        Assert.Empty(model.MapPointsToDraw);
        Assert.Equal(0, model.CompleteDistanceInMeters);

        // Clearing resets points left in None mode too, where the mode setter changes nothing.
        model.MeasurementMode = MeasurementMode.None;
        model.MapPointsToDraw.Add(new MapPoint(1, 1));
        model.ClearModel();
        Assert.Empty(model.MapPointsToDraw);
    }
}

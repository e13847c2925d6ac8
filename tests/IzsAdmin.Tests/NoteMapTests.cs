using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.Logging.Abstractions;
using WELNEVEL.NoteMapPlugin;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 010 drawing: the measure labels kept beside the sketches in MapVisualizer. Everything else needs WPF here: the
/// *.inm export and import (ExportImportViewModel's constructor takes NoteMapPluginProperties, whose
/// CommonProperties base returns a UserControl), the overlay's selection lists (made in OnImportsSatisfied with the
/// XAML resources), drawing and editing (ribbon controls, description window) and the labels' symbol (XAML).
/// </summary>
public class NoteMapTests
{
    static readonly SpatialReference Sjtsk = SpatialReference.Create(5514);

    // A sketch as EndMode adds it (integer id) and a label as LabelGraphic adds it (the owner's id as text).
    static Graphic Sketch(int id) => new(new Polyline([new MapPoint(0, 0, Sjtsk), new MapPoint(30, 40, Sjtsk)]))
        { Attributes = { ["id"] = id, ["description"] = "", ["type"] = "", ["isSelected"] = false, ["isMeasured"] = true } };

    static Graphic Label(int ownerId) => new(new MapPoint(15, 20, Sjtsk))
        { Attributes = { ["id"] = ownerId.ToString(), ["type"] = "measure", ["distance"] = "50 m" } };

    [Fact]
    public void Removing_a_sketchs_measures_drops_only_its_labels_and_clears_its_measured_flag()
    {
        var (first, second) = (Sketch(1), Sketch(2));
        var visualizer = new MapVisualizer(null, NullLogger<MapVisualizer>.Instance) { NoteGraphicsOverlay = new GraphicsOverlay() };
        foreach (var graphic in new[] { first, Label(1), Label(1), second, Label(2) })
            visualizer.NoteGraphicsOverlay.Graphics.Add(graphic);

        visualizer.RemoveMeasures(first.Attributes["id"], true);

        Assert.Equal(new[] { "1", "2", "2" }, visualizer.NoteGraphicsOverlay.Graphics.Select(g => g.Attributes["id"].ToString()));
        Assert.Equal(false, first.Attributes["isMeasured"]);
        Assert.Equal(true, second.Attributes["isMeasured"]);

        // Restoring from the configuration first drops every label, whatever sketch it belongs to.
        visualizer.RemoveAllMeasures();
        Assert.Equal(new[] { first, second }, visualizer.NoteGraphicsOverlay.Graphics);
    }
}

// Stand-in for the Esri ArcGIS Maps SDK: the geometry editor's session and tools; a session keeps the geometry it starts with, no vertex is drawn or moved.
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.UI.Editing;

public partial class GeometryEditor
{
    public bool IsStarted { get; private set; }
    public Geometry.Geometry Geometry { get; private set; }
    public GeometryEditorTool Tool { get; set; }

    // Nothing is edited, so there is no step to undo or redo.
    public bool CanUndo => false;
    public bool CanRedo => false;

    public void Start(GeometryType geometryType)
    {
        Geometry = null;
        IsStarted = true;
    }

    public void Start(Geometry.Geometry geometry)
    {
        Geometry = geometry;
        IsStarted = true;
    }

    public Geometry.Geometry Stop()
    {
        var geometry = Geometry;
        Geometry = null;
        IsStarted = false;
        return geometry;
    }

    public void Undo() { }

    public void Redo() { }
}

public class GeometryEditorStyle
{
    public Symbol VertexSymbol { get; set; }
    public Symbol VertexTextSymbol { get; set; }
    public Symbol SelectedVertexSymbol { get; set; }
    public Symbol FeedbackVertexSymbol { get; set; }
    public Symbol MidVertexSymbol { get; set; }
    public Symbol SelectedMidVertexSymbol { get; set; }
    public Symbol LineSymbol { get; set; }
    public Symbol FillSymbol { get; set; }
}

public abstract class GeometryEditorTool
{
    public GeometryEditorStyle Style { get; set; } = new();
}

public class VertexTool : GeometryEditorTool { }

public class FreehandTool : GeometryEditorTool { }

public enum ShapeToolType { Rectangle, Ellipse, Arrow, Triangle }

public enum GeometryEditorScaleMode { Free, Uniform }

public class ShapeToolConfiguration
{
    public GeometryEditorScaleMode ScaleMode { get; set; }
}

// A shape tool stands where a vertex tool does (NoteMap picks either for one variable).
public class ShapeTool : VertexTool
{
    private ShapeTool()
    {
    }

    public ShapeToolConfiguration Configuration { get; } = new();

    public static ShapeTool Create(ShapeToolType shapeType) => new();
}

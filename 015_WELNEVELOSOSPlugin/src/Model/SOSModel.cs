/*
 * Drives drawing and editing of map graphics through one Esri GeometryEditor that every mode
 * shares. The model subscribes to its own PropertyChanged, so setting SelectedDrawingObject stops
 * any current edit and starts a tool for the chosen geometry mode, and setting IsSelectionMode
 * swaps the editor's tool. Select hides a graphic and loads its geometry into the editor. Save, or
 * selecting a different graphic, stops the editor and passes the result to MapVisualizer. Cancel
 * drops the result and shows the original graphic again. The symbol stored by ConfigureTool is
 * reused to build the finished graphic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using Esri.ArcGISRuntime.UI.Editing;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.OSOSPlugin.Model;

public class SOSModel :INotifyPropertyChanged
{
    private DrawingObject? _selectedDrawingObject ;
    private GeometryEditor? _geometryEditor;

    /// <summary>
    /// Raised by EndMode after a non-empty geometry has been passed to AddOrReplaceGraphic.
    /// </summary>
    public event Action<Graphic>? GraphicCreated;
    /// <summary>
    /// Raised by Cancel with the restored graphic, unless Cancel was called with clearAll.
    /// </summary>
    public event Action<Graphic>? GraphicCanceled;
    private bool _isSelectionMode;
    private bool _isDrawing;
    /// <summary>
    /// Set when the circle measuring helper starts. EndMode resets it, so the next drawing can
    /// start a new helper.
    /// </summary>
    private bool _isMeasuringHelper;
    private bool _isMeasureMode;
    public List<DrawingObject> DrawingObjectCollection { get; private set; }

    public OSOSPlugin OsosPlugin { get; set; } = null!;
   

    /// <summary>
    /// The setter raises PropertyChanged even when the value is unchanged, and OnPropertyChanged
    /// then calls SetSelection, so every assignment ends the current mode first.
    /// </summary>
    public DrawingObject? SelectedDrawingObject
    {
        get => _selectedDrawingObject;
        set
        {
            _selectedDrawingObject = value;
            PropertyChanged.Raise(() => SelectedDrawingObject);
        }
    }

    public bool IsMeasureMode
    {
        set
        {
            _isMeasureMode = value;
            PropertyChanged.Raise(()=>IsMeasureMode);

        }
        get => _isMeasureMode;
    }

    public bool IsDrawing
    {
        get => _isDrawing;
        set
        {
            _isDrawing = value;
            PropertyChanged.Raise(()=>IsDrawing);
        }
    }

    public bool IsSelectionMode
    {
        get => _isSelectionMode;
        set
        {
            _isSelectionMode = value;
            PropertyChanged.Raise(()=>IsSelectionMode);
        }
    }
    private IMapPlugin _mapPlugin;
    private MapVisualizer _mapVisualizer;
    private VertexTool _vertexTool;
    private FreehandTool _freeHandTool;
    private ShapeTool _shapeCircleTool;
    private ShapeTool _selectionTool;
    /// <summary>
    /// The graphic being edited. It stays hidden while its geometry is in the editor, EndMode reads
    /// its uuid and type, and both EndMode and Cancel reset it to null.
    /// </summary>
    private Graphic? _editedGraphics = null;
    public event PropertyChangedEventHandler? PropertyChanged;
    
    public SOSModel(IMapPlugin mapPlugin,MapVisualizer mapVisualizer)
    {
        _mapPlugin = mapPlugin;
        _mapVisualizer = mapVisualizer;
        _geometryEditor = new GeometryEditor();
        DrawingObjectCollection = new List<DrawingObject>();
        
        _vertexTool = new VertexTool();
        _selectionTool = ShapeTool.Create(ShapeToolType.Rectangle);
        _freeHandTool = new FreehandTool();
        _shapeCircleTool = ShapeTool.Create(ShapeToolType.Ellipse);
        // Uniform scaling keeps the ellipse's aspect ratio, so this tool draws circles.
        _shapeCircleTool.Configuration.ScaleMode = GeometryEditorScaleMode.Uniform;
        
        
        // This self-subscription turns the setters of IsSelectionMode and SelectedDrawingObject
        // into commands. Without it, changing either property would have no effect on the editor.
        PropertyChanged += OnPropertyChanged;
    }
    private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        
        switch (e.PropertyName)
        {
            case nameof(IsSelectionMode):
                ChangeSelectionMode(IsSelectionMode);
                return;
            case nameof(SelectedDrawingObject):
                SetSelection(SelectedDrawingObject);
                return;
        }
        

    }

    #region GeometryEditor
    Symbol _selectedStyle;
    
    /// <summary>
    /// Upraví editační režim.
    /// </summary>
    /// <param name="isSelectionMode"></param>
    private void ChangeSelectionMode(bool isSelectionMode)
    {
        // There is nothing to switch before Start. That is why BeginEditingMode sets
        // IsSelectionMode only after it starts the editor.
        if (_geometryEditor.IsStarted==false||_geometryEditor.Geometry==null)
            return;
        
        if (isSelectionMode == false)
        {
            // Leaving selection mode restyles the vertex tool with the last stored symbol.
            // ConfigureTool also installs that tool as the editor tool, and the line below may
            // replace it.
            ConfigureTool(_vertexTool, _selectedStyle);
        }
        var activelTool = IsSelectionMode ? _selectionTool : (GeometryEditorTool)_vertexTool;
        // Points and multipoints always get the vertex tool. For other geometries, the flag
        // chooses between rectangle selection and vertex editing.
        var isVertextSelectable = _geometryEditor.Geometry!.GeometryType == GeometryType.Point ||
                                  _geometryEditor.Geometry.GeometryType == GeometryType.Multipoint;
        _geometryEditor.Tool = isVertextSelectable ? _vertexTool :activelTool;
    }

    private void SetSelection(DrawingObject? selectedDrawingObject)
    {
        // Passing false keeps the value just assigned. Clearing it would set SelectedDrawingObject
        // back to null and discard the new choice. EndMode still stores any geometry that is in
        // progress.
        EndMode(false);
        switch (selectedDrawingObject)
        {
            // A null selection only ends the current mode; any non-null object starts drawing.
            case { }:
                BeginDrawingMode();
                break;
        }
    }


    /// <summary>
    /// Each call gives both tools fresh styles. The selection tool's vertex symbols are cleared, so
    /// it shows only the line or fill of the symbol, plus the vertex symbol for markers. The
    /// symbol's runtime type decides which properties are set; any other symbol type leaves the
    /// default styles.
    /// </summary>
    private void ConfigureTool(GeometryEditorTool tool, Symbol style)
    {
        tool.Style = new GeometryEditorStyle();
        _selectionTool.Style = new GeometryEditorStyle();
        ((GeometryEditorTool)_selectionTool).Style.MidVertexSymbol =  null;
        ((GeometryEditorTool)_selectionTool).Style.SelectedVertexSymbol = null;
        ((GeometryEditorTool)_selectionTool).Style.SelectedMidVertexSymbol = null;
        ((GeometryEditorTool)_selectionTool).Style.FeedbackVertexSymbol = null;
        ((GeometryEditorTool)_selectionTool).Style.VertexSymbol = null;
        switch (style)
        {
            case LineSymbol lineSymbol:
                tool.Style.LineSymbol = lineSymbol;
                ((GeometryEditorTool)_selectionTool).Style.LineSymbol = lineSymbol;
                break;
            case FillSymbol fillSymbol:
                tool.Style.FillSymbol = fillSymbol;
                ((GeometryEditorTool)_selectionTool).Style.FillSymbol = fillSymbol;
                break;
            case MarkerSymbol markerSymbol:
                tool.Style.VertexSymbol = markerSymbol;
                tool.Style.SelectedVertexSymbol = markerSymbol;
                tool.Style.FeedbackVertexSymbol = markerSymbol;
                ((GeometryEditorTool)_selectionTool).Style.VertexSymbol = markerSymbol;
                break;
        }
        _geometryEditor.Tool = tool;
        // EndMode uses this stored symbol to build the saved graphic, and ChangeSelectionMode uses
        // it to restyle the vertex tool.
        _selectedStyle = style;
    }
    

    
    /// <summary>
    /// Spustí editovací režim.
    /// </summary>
   
    private void BeginDrawingMode()
    {
        _mapPlugin.SetActiveGeometryEditor(_geometryEditor);
        IsDrawing = true;
        
        // This is set before the editor starts, so ChangeSelectionMode returns early and the tool
        // chosen by ConfigureTool below stays active.
        IsSelectionMode = false;
        switch (SelectedDrawingObject?.GeometryMode)
        {
            case GeometryMode.Point:
                ConfigureTool(_vertexTool,  SelectedDrawingObject.Symbol);
                    _geometryEditor.Start(GeometryType.Point);
                break;
            case GeometryMode.Polygon:
                ConfigureTool(_vertexTool, SelectedDrawingObject.Symbol);
                    _geometryEditor.Start(GeometryType.Polygon);
                break;
            case GeometryMode.Polyline:
                ConfigureTool(_vertexTool, SelectedDrawingObject.Symbol);
                    _geometryEditor.Start(GeometryType.Polyline);
                break;
            case GeometryMode.FreehandPolygon:
                ConfigureTool(_freeHandTool, SelectedDrawingObject.Symbol);
                    _geometryEditor.Start(GeometryType.Polygon);
                break;
            case GeometryMode.FreehandPolyline:
                ConfigureTool(_freeHandTool, SelectedDrawingObject.Symbol);
                    _geometryEditor.Start(GeometryType.Polyline);
                break;
            case GeometryMode.Circle:
                ConfigureTool(_shapeCircleTool, SelectedDrawingObject.Symbol);
                    _geometryEditor.Start(GeometryType.Polygon);
                break;
            // Text mode configures no tool and starts no editor.
            case GeometryMode.Text:
                break;
        }
    }

    /// <summary>
    /// Upraví vybraný grafický prvek.
    /// </summary>
    /// <param name="selectedGraphics"></param>
    private void BeginEditingMode(Graphic selectedGraphics)
    {
        
        _mapPlugin.SetActiveGeometryEditor(_geometryEditor);
        IsDrawing = true;
        
        _editedGraphics = selectedGraphics;
        // The original is hidden so only the editor's copy is seen. Cancel shows it again.
        _editedGraphics.IsVisible = false;
        if(_mapVisualizer.TryGetGraphicId(_editedGraphics, out var guid))
            _mapVisualizer.RemoveAllLabels(guid);
        ConfigureTool(_vertexTool, _editedGraphics.Symbol);
        _geometryEditor.Start(_editedGraphics.Geometry);
        selectedGraphics.IsSelected = true;
        // This must come after Start, because ChangeSelectionMode needs a started editor with a
        // geometry. It then switches to the rectangle selection tool unless the geometry is a
        // point or multipoint.
        IsSelectionMode = true;
    }
    /// <summary>
    /// Ukonči editovací režim.
    /// </summary>
    /// <param name="clearSelection">Určuje zda se má vybraný grafický prevek odebrat z třídní proměné</param>
    private void EndMode(bool clearSelection = true)
    {
        _mapPlugin.SetActiveGeometryEditor(_geometryEditor);
        IsDrawing = false;
        _isMeasuringHelper = false;
        // With nothing started there is no result to store, but IsDrawing and the helper flag have
        // already been reset above.
        if(_geometryEditor.IsStarted==false)
            return;
        Geometry? geometry = _geometryEditor.Stop();
        // A null or empty geometry creates no graphic and raises no event.
        if (geometry != null && geometry.IsEmpty == false)
        {
            var graphic = new Graphic(geometry, _selectedStyle);
            // The drawing object goes with the graphic (an edited one keeps its own), so its type is sent to NIS.
            graphic.Attributes["drawingObject"] = _editedGraphics != null && _editedGraphics.Attributes.TryGetValue("drawingObject", out var drawingObject) ? drawingObject : SelectedDrawingObject;
            //Nemusí existovat skupina v této se souřadnicí jde popiska a k nim i vzdálenosti mezi póly
           
            
            var id = Guid.NewGuid();
            // The type stays empty unless it comes from the edited graphic, or is set to "other"
            // for a new labelable drawing object.
            string type = String.Empty;
            //Pokud se jedná o nově vytvořenou geometrii v tomto režimu graphic nemá v kolekci parameters žádný prvek SelectedDrawingObject je pro nově vytvořený prvek vždy  nastaven v tomto režimu
            if (_editedGraphics != null)
            {
                // An edited graphic keeps its uuid, so the result is passed to AddOrReplaceGraphic
                // under the original's id. A new drawing gets the fresh Guid created above.
                if (_editedGraphics.Attributes.TryGetValue("uuid", out var guidObject) && guidObject != null)
                {
                    id = (Guid)guidObject;
                }
                type = (_editedGraphics.Attributes["type"] as string) ?? string.Empty;
            }
            else if (SelectedDrawingObject != null)
            {
                type = SelectedDrawingObject.IsLabelable ? "other" : string.Empty;
            }

            _mapVisualizer.AddOrReplaceGraphic(graphic, id,type);
            GraphicCreated?.Invoke(graphic);
        }
        _editedGraphics =null;
        if (clearSelection)
        {
            // Clearing the selection runs SetSelection(null) through PropertyChanged, which calls
            // EndMode(false). The editor is already stopped by then, so that call only resets
            // flags.
            SelectedDrawingObject = null;
        }
    }
    /// <summary>
    /// Zpřístupní grafický prvek pro úpravu a nastaví režim měření podle toho, zda je prvek měřen.
    /// </summary>
    /// <param name="selectedGraphics"></param>
    public void Select(Graphic selectedGraphics)
    {
        if (_geometryEditor.IsStarted)
        {
            // Reselecting the graphic already in the editor skips EndMode. Selecting a different
            // one first stores the current edit, the same way Save does.
            if (_geometryEditor.Geometry != selectedGraphics.Geometry)
            {
                EndMode();
            }
        }

        // This is checked before BeginEditingMode, which removes the graphic's labels.
        IsMeasureMode = _mapVisualizer.IsGraphicMeasured(selectedGraphics);
        
        BeginEditingMode(selectedGraphics);
    }

    /// <summary>
    /// Zruší editovací režim. Editovaný grafický prvek znovu zobrazí a pokud není nastaven parametr clearAll, vyvolá událost GraphicCanceled.
    /// </summary>
    public void Cancel(bool clearAll = false)
    {
        IsDrawing = false;
        if (_geometryEditor.IsStarted)
        {
            // The result of Stop is discarded, so nothing is added to the visualizer.
            _geometryEditor.Stop();
        }

        if (_editedGraphics != null)
        {
            _editedGraphics.IsSelected = false;
            _editedGraphics.IsVisible = true;
            // clearAll suppresses GraphicCanceled, but the graphic is still restored.
            if (!clearAll)
                GraphicCanceled?.Invoke(_editedGraphics);
        }
        _editedGraphics = null;
        // This triggers SetSelection(null) and so EndMode(false), which finds the editor already
        // stopped.
        SelectedDrawingObject = null;
    }

    public void Save()
    {
        EndMode();

    }

    /// <summary>
    /// Metoda vrací reprezentaci grafického prvku, který je editován v danou chvíli. Pokud žádný prvek není editován vrací null.
    ///  </summary>
    /// <returns></returns>
    public Geometry? GetTempGeometry()
    {
        return _geometryEditor.Geometry;
    }
    
    #endregion

    /// <summary>
    /// Provede krok vpřed pokud je krok vpřed dostupný.
    /// </summary>
    public void Redo()
    {
        // The CanRedo guard ignores calls when there is nothing to redo.
        if(_geometryEditor.CanRedo)
            _geometryEditor.Redo();
    }
    /// <summary>
    /// Provede krok zpět pokud je krok zpět dostupný.
    /// </summary>
    public void Undo()
    {
        if(_geometryEditor.CanUndo)
            _geometryEditor.Undo();
    }
    /// <summary>
    /// Spustí helpMeasure pokud je připraven.
    /// </summary>
    /// <param name="mapPoint">První bod.</param>
    public void TryStartMeasureHelper(MapPoint mapPoint)
    {
        if (_isMeasuringHelper == false)
        {
            // Only circle drawing uses the helper. The flag blocks a second start until EndMode
            // resets it.
            if (SelectedDrawingObject?.GeometryMode == GeometryMode.Circle)
            {   
                //Kruh
                _isMeasuringHelper = true;
                _mapVisualizer.CreateMeasurePoint(mapPoint);
            }
         
        }
    }
}

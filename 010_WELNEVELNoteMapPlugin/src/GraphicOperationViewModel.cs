using System.Collections.Specialized;
using System.Globalization;
using System.Windows;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Telerik.Windows.Controls;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.GraphicOperation;
using WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.MeasurePanel;
using WELNEVEL.NoteMapPlugin.Model;
using Color = System.Drawing.Color;

namespace WELNEVEL.NoteMapPlugin;

/// <summary>
/// Wires the measure and buffer ribbon controls: measure labels (segment lengths, total length,
/// perimeter and area) for the sketches, and buffer zones around the selected ones.
/// </summary>
public class GraphicOperationViewModel
{
    private readonly MapVisualizer _mapVisualizer;
    private readonly NoteMapViewModel _noteMapViewModel;
    private MeasureWrapPanel _measureWrapPanel;
    private BufferOptionPanel _bufferOptionPanel;

    public GraphicOperationViewModel(MapVisualizer mapVisualizer, NoteMapViewModel noteMapViewModel)
    {
        _mapVisualizer = mapVisualizer;
        _noteMapViewModel = noteMapViewModel;
    }

    /// <summary>
    /// Each control is looked up by type; a control that is not registered is skipped.
    /// </summary>
    public void InicializeControls(IControlManager controlManager)
    {
        _measureWrapPanel = controlManager.GetMenuControl(typeof(MeasureWrapPanel)) as MeasureWrapPanel;
        _bufferOptionPanel = controlManager.GetMenuControl(typeof(BufferOptionPanel)) as BufferOptionPanel;
        FillUnits(_measureWrapPanel?.DistanceComboBox, Enum.GetValues<DistanceEnum>());
        FillUnits(_measureWrapPanel?.SquareDistanceComboBox, Enum.GetValues<SquareDistanceEnum>());
        FillUnits(_bufferOptionPanel?.DistancUnitComboBox, Enum.GetValues<BufferDistanceEnum>());

        Predicate<object> hasSelection = _ => _mapVisualizer.SelectGraphicCount() > 0;
        if (controlManager.GetMenuControl(typeof(MeasureRibbonButton))?.Control is RadRibbonButton measureButton)
            measureButton.Command = new RelayCommand(_ => _mapVisualizer.GetAllSelectedGraphics().ForEach(Measure), hasSelection);

        if (controlManager.GetMenuControl(typeof(RemoveMeasureRibbonButton))?.Control is RadRibbonButton removeMeasureButton)
            removeMeasureButton.Command = new RelayCommand(_ => _mapVisualizer.GetAllSelectedGraphics()
                .ForEach(graphic => _mapVisualizer.RemoveMeasures(graphic.Attributes["id"], true)), hasSelection);

        if (controlManager.GetMenuControl(typeof(BufferRibbonButton))?.Control is RadRibbonButton bufferButton)
            bufferButton.Command = new RelayCommand(_ => Buffer(), hasSelection);

        // A sketch added to the overlay (drawn, or replaced after a geometry edit under the same id)
        // loses the labels of its old shape and, while the toggle is on or when it had labels, gets
        // new ones. The change waits for the dispatcher, because the collection cannot change
        // inside its own event.
        if (controlManager.GetMenuControl(typeof(MeasureRibbonToggleButton))?.Control is RadRibbonToggleButton measureToggle)
            _mapVisualizer.NoteGraphicsOverlay.Graphics.CollectionChanged += (_, e) =>
            {
                if (e.Action != NotifyCollectionChangedAction.Add)
                    return;

                foreach (Graphic graphic in e.NewItems!)
                    if (IsSketch(graphic))
                        Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            var measured = _mapVisualizer.NoteGraphicsOverlay.Graphics.Any(g => !IsSketch(g) && g.Attributes["id"].ToString() == graphic.Attributes["id"].ToString());
                            _mapVisualizer.RemoveMeasures(graphic.Attributes["id"], true);
                            if (measureToggle.IsChecked == true || measured)
                                Measure(graphic);
                        });
            };
    }

    private static void FillUnits<T>(RadComboBox comboBox, T[] units)
    {
        if (comboBox == null)
            return;

        comboBox.ItemsSource = units;
        comboBox.SelectedIndex = 0;
    }

    private static bool IsSketch(Graphic graphic) => graphic.Attributes.TryGetValue("type", out var type) && (string)type != "measure";

    /// <summary>
    /// Labels each segment with its length and angle, a polyline's end with its total length and a
    /// polygon's label point with its perimeter and area. Earlier labels of the graphic are removed
    /// first; points get no label.
    /// </summary>
    public void Measure(Graphic graphic)
    {
        if (!IsSketch(graphic) || graphic.Geometry is not Multipart multipart)
            return;

        var id = graphic.Attributes["id"].ToString();
        _mapVisualizer.RemoveMeasures(id, false);
        foreach (var segment in multipart.Parts.SelectMany(part => part))
        {
            var (a, b) = (segment.StartPoint, segment.EndPoint);
            var angle = Math.Atan2(b.Y - a.Y, b.X - a.X) * 180 / Math.PI;
            _mapVisualizer.LabelGraphic(new MapPoint((a.X + b.X) / 2, (a.Y + b.Y) / 2, a.SpatialReference),
                LengthText(Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2))), angle, id, 0);
        }

        if (multipart is Polygon polygon)
            _mapVisualizer.LabelGraphic(GeometryEngine.LabelPoint(polygon),
                $"Obvod: {LengthText(GeometryEngine.Length(polygon))}\nObsah: {AreaText(Math.Abs(GeometryEngine.Area(polygon)))}", 0, id, 1);
        else if (multipart.Parts.LastOrDefault()?.Points.LastOrDefault() is { } end)
            _mapVisualizer.LabelGraphic(end, $"Celkem: {LengthText(GeometryEngine.Length(multipart))}", 0, id, 1);

        graphic.Attributes["isMeasured"] = true;
    }

    private string LengthText(double metres) => (_measureWrapPanel?.DistanceComboBox?.SelectedItem as DistanceEnum? ?? DistanceEnum.Auto) switch
    {
        DistanceEnum.Metre => $"{metres:0.##} m",
        DistanceEnum.Kilometre => $"{metres / 1000:0.##} km",
        _ => metres >= 1000 ? $"{metres / 1000:0.##} km" : $"{metres:0.##} m"
    };

    private string AreaText(double squareMetres) => (_measureWrapPanel?.SquareDistanceComboBox?.SelectedItem as SquareDistanceEnum? ?? SquareDistanceEnum.Auto) switch
    {
        SquareDistanceEnum.SquareMetre => $"{squareMetres:0.##} m²",
        SquareDistanceEnum.Acre => $"{squareMetres / 100:0.##} a",
        SquareDistanceEnum.Hectare => $"{squareMetres / 10000:0.##} ha",
        SquareDistanceEnum.SquareKilometre => $"{squareMetres / 1000000:0.##} km²",
        _ => squareMetres >= 1000000 ? $"{squareMetres / 1000000:0.##} km²" : squareMetres >= 10000 ? $"{squareMetres / 10000:0.##} ha" : $"{squareMetres:0.##} m²"
    };

    /// <summary>
    /// Adds a buffer zone of the entered size around each selected sketch, drawn with the current
    /// polygon style under a new id.
    /// </summary>
    private void Buffer()
    {
        if (!double.TryParse(_bufferOptionPanel?.DistancetTextBox?.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var distance) || distance <= 0)
        {
            RadWindowHelper.ShowErrorMB("Zadejte kladnou velikost obálky.", "Kreslení");
            return;
        }

        if (_bufferOptionPanel.DistancUnitComboBox?.SelectedItem is BufferDistanceEnum.Kilometre)
            distance *= 1000;

        foreach (var selected in _mapVisualizer.GetAllSelectedGraphics().Where(g => IsSketch(g) && g.Geometry != null))
        {
            var symbol = new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, Color.FromArgb(80, _noteMapViewModel.SelectedPolygonFillColor),
                new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, _noteMapViewModel.SelectedPolygonOutlineColor, _noteMapViewModel.SelectedPolygonOutlineSize));
            var graphic = new Graphic(GeometryEngine.Buffer(selected.Geometry, distance), symbol);
            _noteMapViewModel.GraphicsId++;
            graphic.Attributes.Add("id", _noteMapViewModel.GraphicsId);
            graphic.Attributes.Add("description", string.Empty);
            graphic.Attributes.Add("type", "");
            graphic.Attributes.Add("isSelected", false);
            _mapVisualizer.NoteGraphicsOverlay.Graphics.Add(graphic);
        }
    }
}

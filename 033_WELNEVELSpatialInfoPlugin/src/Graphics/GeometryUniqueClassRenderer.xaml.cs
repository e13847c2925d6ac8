using System.ComponentModel;
using System.Windows;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.SpatialInfoPlugin.Graphics;

/// <summary>
/// A renderer to style a collection of geometries with a collection of symbols:
/// Polygon geometry use the FillSymbol, polyline geometries the LineSymbol.
/// </summary>
[System.Windows.Markup.ContentProperty(nameof(Symbol))]
public sealed class GeometryUniqueClassRenderer : DependencyObject, INotifyPropertyChanged
{
    private string _description;

    private Symbol _lineSymbol;

    private string _label;

    private Symbol _fillSymbol;

    /// <summary>
    /// Gets or sets the fill symbol.
    /// </summary>
    /// <value>The fill symbol.</value>
    public Symbol FillSymbol
    {
        get { return _fillSymbol; }
        set
        {
            // Replacing a symbol does not unsubscribe from the old one, so an old symbol keeps
            // raising LegendChanged.
            if (_fillSymbol == value) { return; }
            _fillSymbol = value;
            if (_fillSymbol != null)
                _fillSymbol.PropertyChanged += Symbol_PropertyChanged;
            OnPropertyChanged("FillSymbol");
        }
    }

    /// <summary>
    /// Gets or sets the line symbol.
    /// </summary>
    /// <value>The line symbol.</value>
    public Symbol LineSymbol
    {
        get { return _lineSymbol; }
        set
        {
            if (_lineSymbol == value) { return; }
            _lineSymbol = value;
            if (_lineSymbol != null)
                _lineSymbol.PropertyChanged += Symbol_PropertyChanged;
            OnPropertyChanged("LineSymbol");
        }
    }

    /// <summary>
    /// Returns the appropriate Symbol for the specified Graphic.
    /// </summary>
    /// <param name="graphic">The Graphic for which to find an appropriate Symbol.</param>
    public Symbol GetSymbol(Graphic graphic)
    {
        // Points and any other geometry get no symbol; only polygons and polylines are styled.
        if (graphic.Geometry == null) { return null; }

        if (graphic.Geometry is Polygon) { return _fillSymbol; }
        if (graphic.Geometry is Polyline) { return _lineSymbol; }

        return null;
    }

    /// <summary>
    /// Gets or sets the label
    /// </summary>
    public string Label
    {
        get
        {
            return _label;
        }
        set
        {
            if (_label == value) { return; }
            _label = value;
            OnPropertyChanged("Label");
        }
    }

    /// <summary>
    /// Gets or sets the Description, and raises a change notification when the value changes
    /// </summary>
    public string Description
    {
        get { return _description; }
        set
        {
            if (_description == value) { return; }
            _description = value;
            OnPropertyChanged("Description");
        }
    }

    /// <summary>
    /// Notifies listeners that the legend has changed.
    /// </summary>
    public event System.EventHandler<System.EventArgs>? LegendChanged;

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Every property change also raises LegendChanged, so listeners to either event see label and
    /// description edits.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        var pc = PropertyChanged;
        if (pc != null) { pc(this, new PropertyChangedEventArgs(propertyName)); }
        OnLegendChanged();
    }

    private void OnLegendChanged()
    {
        var lc = LegendChanged;
        if (lc == null)
        {
            return;
        }

        lc(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Edits inside a symbol change only the legend, not a property of this renderer.
    /// </summary>
    private void Symbol_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        OnLegendChanged();
    }
}

namespace WELNEVEL.SpatialInfoPlugin.Graphics;

/// <summary>
/// Interaction logic for ShapeTooltipControl.xaml
/// </summary>
public partial class ShapeTooltipControl
{
    /// <summary>
    /// Content is defined entirely in XAML.
    /// </summary>
    public ShapeTooltipControl()
    {
        InitializeComponent();
    }
}

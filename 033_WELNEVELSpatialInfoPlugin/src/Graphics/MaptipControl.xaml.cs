namespace WELNEVEL.SpatialInfoPlugin.Graphics;

/// <summary>
/// Interaction logic for MaptipControl.xaml
/// </summary>
public partial class MaptipControl
{
    /// <summary>
    /// Content is defined entirely in XAML.
    /// </summary>
    public MaptipControl()
    {
        InitializeComponent();
    }
}

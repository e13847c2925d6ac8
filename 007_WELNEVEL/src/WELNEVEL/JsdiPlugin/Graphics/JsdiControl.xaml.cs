using System.Windows.Controls;

namespace WELNEVEL.JsdiPlugin.Graphics;

/// <summary>
/// Interaction logic for JsdiControl.xaml
/// </summary>
public partial class JsdiControl : UserControl
{
    /// <summary>
    /// One instance is registered as popup content; it is bound to the collection of graphics that
    /// were hit.
    /// </summary>
    public JsdiControl()
    {
        InitializeComponent();
        // The map hands the hovered graphic itself; the list shows it as its one item.
        DataContextChanged += (s, e) => { if (e.NewValue is not null and not System.Collections.IEnumerable) DataContext = new[] { e.NewValue }; };
    }
}

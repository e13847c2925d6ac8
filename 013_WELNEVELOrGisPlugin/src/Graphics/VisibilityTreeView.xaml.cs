/*
 * Code-behind for a visibility tree view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class VisibilityTreeView : UserControl
{
    public VisibilityTreeView()
    {
        InitializeComponent();
    }
}

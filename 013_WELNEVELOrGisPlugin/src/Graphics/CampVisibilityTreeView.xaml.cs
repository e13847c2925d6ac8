/*
 * Code-behind for the tree view; its constructor only calls InitializeComponent to load the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class CampVisibilityTreeView
{
    public CampVisibilityTreeView()
    {
        InitializeComponent();
    }
}

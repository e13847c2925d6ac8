/*
 * Code-behind for a route map tip; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class RouteMaptip : UserControl
{
    public RouteMaptip()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind for a user control that only loads its XAML on construction.
 */
using System.Windows.Controls;

namespace WELNEVEL.RoutingPlugin.Graphics;

public partial class RouteMaptip : UserControl
{
    public RouteMaptip()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind for a planned route map tip; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class PlannedRouteMapTip : UserControl
{
	public PlannedRouteMapTip()
	{
		InitializeComponent();
	}
}

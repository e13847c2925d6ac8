/*
 * Code-behind for a SAP map tip; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class SapMapTip : UserControl
{
	public SapMapTip()
	{
		InitializeComponent();
	}
}

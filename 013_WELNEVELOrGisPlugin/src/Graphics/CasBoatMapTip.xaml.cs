/*
 * Code-behind for the map tip; its constructor only calls InitializeComponent to build it.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class CasBoatMapTip
{
    public CasBoatMapTip()
    {
        InitializeComponent();
    }
}

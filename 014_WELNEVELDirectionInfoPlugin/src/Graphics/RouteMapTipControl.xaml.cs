/*
 * Code-behind for a WPF user control whose constructor does nothing beyond loading its XAML
 * layout.
 */
using System.Windows.Controls;

namespace WELNEVEL.DirectionInfoPlugin.Graphics
{
    /// <summary>
    /// Interaction logic for RouteMapTipControl.xaml
    /// </summary>
    public partial class RouteMapTipControl : UserControl
    {
        public RouteMapTipControl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the legend view; it only loads its XAML content.
 */
using System.Windows.Controls;

namespace WELNEVEL.LayersManagerPlugin.Legend
{
    public partial class LegendUserControl : UserControl
    {
        public LegendUserControl()
        {
            InitializeComponent();
        }
    }
}

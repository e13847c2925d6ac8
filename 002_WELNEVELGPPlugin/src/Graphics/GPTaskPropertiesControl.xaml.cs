/*
 * Code-behind for a WPF user control that only loads its XAML layout and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace WELNEVEL.GPPlugin.Graphics
{
    /// <summary>
    /// Interaction logic for GPTaskPropertiesControl.xaml
    /// </summary>
    public partial class GPTaskPropertiesControl : UserControl
    {
        public GPTaskPropertiesControl()
        {
            InitializeComponent();
        }
    }
}

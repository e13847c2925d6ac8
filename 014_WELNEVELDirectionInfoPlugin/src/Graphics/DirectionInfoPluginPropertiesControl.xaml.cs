/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace WELNEVEL.DirectionInfoPlugin.Graphics
{
    /// <summary>
    /// Interaction logic for DirectionInfoPluginPropertiesControl.xaml
    /// </summary>
    public partial class DirectionInfoPluginPropertiesControl : UserControl
    {
        public DirectionInfoPluginPropertiesControl()
        {
            InitializeComponent();
        }
    }
}

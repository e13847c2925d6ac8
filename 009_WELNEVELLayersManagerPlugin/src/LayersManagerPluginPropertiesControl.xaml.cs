/*
 * Code-behind for the settings panel returned by GetControl; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.LayersManagerPlugin
{
    /// <summary>
    /// Interaction logic for LayersManagerPluginPropertiesControl.xaml
    /// </summary>
    public partial class LayersManagerPluginPropertiesControl : UserControl
    {
        public LayersManagerPluginPropertiesControl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the editor toolbar; InitializeComponent loads its XAML layout.
 */
using System.Windows.Controls;

namespace WELNEVEL.AgrEditPlugin.GeomEditor
{
    public partial class GeometryEditorControlXaml : UserControl
    {
        public GeometryEditorControlXaml()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control whose layout is declared in XAML; the constructor only loads that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.Graphics
{
    /// <summary>
    /// Interaction logic for OSOSVersioncontrol.xaml
    /// </summary>
    public partial class OSOSVersionControl : UserControl
    {
        public OSOSVersionControl()
        {
            // Builds the XAML-defined elements, which must exist before anything uses them.
            this.InitializeComponent();
        }
    }
}

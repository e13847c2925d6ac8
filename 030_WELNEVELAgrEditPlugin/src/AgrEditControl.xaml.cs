/*
 * Code-behind for a user control whose layout is defined in XAML.
 */
namespace WELNEVEL.AgrEditPlugin
{
    using System.Windows.Controls;
    using Telerik.Windows.Controls;

    public partial class AgrEditControl : UserControl
    {
        public AgrEditControl()
        {
            // Builds the control from its XAML; named elements are null before this call.
            this.InitializeComponent();
        }
    }
}

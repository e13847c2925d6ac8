/*
 * Code-behind of the XAML user control that holds the Telerik docking control and exposes it to
 * DockManager as TelerikRadDocking.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace WPFAppCommonClasses
{
    public partial class DockManagerUserControl : UserControl
    {
        public DockManagerUserControl()
        {
            InitializeComponent();
        }

        public Telerik.Windows.Controls.RadDocking TelerikRadDocking => RadDocking;
    }
}

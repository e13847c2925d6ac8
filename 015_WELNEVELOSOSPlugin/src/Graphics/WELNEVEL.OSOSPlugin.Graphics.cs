/*
 * Code-behind for a Telerik RadWindow whose content comes wholly from XAML.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.Graphics
{
    /// <summary>
    /// Interaction logic for LoadLocalGraphicsWindow.xaml
    /// </summary>
    public partial class LoadLocalGraphicsWindow : RadWindow
    {
        public LoadLocalGraphicsWindow()
        {
            // Loads the markup so named elements exist after construction.
            this.InitializeComponent();
        }
    }
}

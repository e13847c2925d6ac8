/*
 * Code-behind for a Telerik RadWindow, whose constructor only loads the window's XAML-defined
 * content.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace WELNEVEL.ConfigurationLoaderPlugin
{
    /// <summary>
    /// Interaction logic for ServiceConfigurationsWindow.xaml
    /// </summary>
    public partial class ServiceConfigurationsWindow : RadWindow
    {
        public ServiceConfigurationsWindow()
        {
            InitializeComponent();
        }
    }
}

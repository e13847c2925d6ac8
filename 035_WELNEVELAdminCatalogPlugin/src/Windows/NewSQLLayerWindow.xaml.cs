/*
 * Code-behind for a Telerik RadWindow dialog. Its only logic is one button handler that closes the
 * window.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace WELNEVEL.AdminCatalogPlugin.Windows
{
    /// <summary>
    /// Interaction logic for NewSQLLayerWindow.xaml
    /// </summary>
    public partial class NewSQLLayerWindow : RadWindow
    {
        public NewSQLLayerWindow()
        {
            InitializeComponent();
        }

        private void Button_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

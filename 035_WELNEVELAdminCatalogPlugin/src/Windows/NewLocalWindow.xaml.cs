/*
 * Code-behind for a Telerik RadWindow dialog that puts focus on its URL box and closes when its
 * button is clicked.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace WELNEVEL.AdminCatalogPlugin.Windows
{
    /// <summary>
    /// Interaction logic for NewLocalWindow.xaml
    /// </summary>
    public partial class NewLocalWindow : RadWindow
    {
        public NewLocalWindow()
        {
            InitializeComponent();
            // Focus is requested during construction, after InitializeComponent has created
            // UrlTextBox.
            this.UrlTextBox.Focus();
        }

        private void Button_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

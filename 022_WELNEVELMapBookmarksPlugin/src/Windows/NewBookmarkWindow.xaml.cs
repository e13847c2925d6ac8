/*
 * Dialog code-behind that focuses the name box after loading its XAML and closes on the button
 * click.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace WELNEVEL.MapBookmarksPlugin.Windows
{
    public partial class NewBookmarkWindow : RadWindow
    {
        public NewBookmarkWindow()
        {
            InitializeComponent();
            NameTextBox.Focus();
        }

        private void Button_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

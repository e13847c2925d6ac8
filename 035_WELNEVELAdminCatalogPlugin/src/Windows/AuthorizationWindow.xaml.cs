/*
 * Code-behind for a modal credentials prompt. OK just closes, leaving the typed name and password
 * for the caller to read; Cancel empties both first, which callers treat as no credentials.
 */
using System.Windows;

namespace WELNEVEL.AdminCatalogPlugin.Windows
{
    public partial class AuthorizationWindow : Telerik.Windows.Controls.RadWindow
    {
        public AuthorizationWindow()
        {
            InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            NameTextBox.Text = string.Empty;
            PasswordBox.Password = string.Empty;
            this.Close();
        }
    }
}

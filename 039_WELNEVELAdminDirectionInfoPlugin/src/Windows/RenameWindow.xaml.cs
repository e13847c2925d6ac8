/*
 * Rename dialog bound to the admin view model so its markup can reach the rename command. It opens
 * with the current name in the focused text box, and its button closes it.
 */
using System.Windows;

namespace WELNEVEL.AdminDirectionInfoPlugin.Windows;

public partial class RenameWindow
{
    public RenameWindow(AdminDirectionInfoViewModel adminDirectionInfoViewModel, string displayName)
    {
        InitializeComponent();
        DataContext = adminDirectionInfoViewModel;
        NameTextBox.Text = displayName;
        NameTextBox.Focus();
    }

    private void Button_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}

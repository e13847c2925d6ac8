/*
 * Dialog prefilled with a display name and bound to the admin plugin. The text box gets focus so
 * typing can start at once, and the button just closes the window.
 */
using System.Windows;
using Telerik.Windows.Data;
using System.Windows.Controls;

namespace WELNEVEL.AdminSpatialInfoPlugin.Windows;

/// <summary>
/// Interakční logika pro RenameWindow.xaml
/// </summary>
public partial class RenameWindow
{
    public RenameWindow(AdminSpatialInfoPlugin adminSpatialInfoPlugin, string displayName)
    {
        InitializeComponent();
        DataContext = adminSpatialInfoPlugin;
        NameTextBox.Text = displayName;
        NameTextBox.Focus();
    }

    private void Button_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}

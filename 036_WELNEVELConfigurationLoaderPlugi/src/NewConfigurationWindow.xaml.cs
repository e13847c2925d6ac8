/*
 * Window whose code-behind only initializes its components and closes the window when its button
 * is clicked.
 */
using System.Windows;

using Telerik.Windows.Controls;

namespace WELNEVEL.ConfigurationLoaderPlugin;

/// <summary>
/// Interaction logic for NewConfigurationWindow.xaml
/// </summary>
public partial class NewConfigurationWindow : RadWindow
{
    public NewConfigurationWindow()
    {
        InitializeComponent();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}

/*
 * Dialog listing recent configuration files. Picking an entry closes the window and then loads
 * that file through the view model's LoadConfigurationFromFile command; the button only closes the
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WELNEVEL.ConfigurationLoaderPlugin;

/// <summary>
/// Interaction logic for ConfigurationSelectorWindow.xaml
/// </summary>
public partial class ConfigurationSelectorWindow : RadWindow
{
    private readonly ConfigurationLoaderViewModel _configurationLoader;
    /// <summary>
    /// Set by the first selection change, so any later selection change in this window returns at
    /// once.
    /// </summary>
    private bool _selected = false;
    public ConfigurationSelectorWindow(ConfigurationLoaderViewModel configurationLoader)
    {
        _configurationLoader = configurationLoader;
        InitializeComponent();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void ItemsListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_selected)
        {
            return;
        }
        _selected = true;
        Close();
        // The window closes before the load runs, so it is already closed when no menu item is
        // selected or the command rejects the header.
        if (ItemsListBox.SelectedItem is not RadMenuItem confFile)
        {
            return;
        }
        object item = confFile.Header;
        if (_configurationLoader.LoadConfigurationFromFile.CanExecute(item))
        {
            _configurationLoader.LoadConfigurationFromFile.Execute(item);
        }
    }
}

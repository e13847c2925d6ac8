/*
 * Plugin window shell for the directions configuration; the view model later sets its data context
 * and puts the configuration tab in as its content. The header template is reloaded from the
 * plugin's resource dictionary on every read, and it is null if the key holds no DataTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.AdminDirectionInfoPlugin.Windows;

/// <summary>
///     Interakční logika pro ConfigurationWindow.xaml
/// </summary>
public partial class ConfigurationWindow : UserControl, IPluginWindow
{

    public ConfigurationWindow()
    {
        InitializeComponent();
        Name = GetType().Name;
    }

    public void OnImportsSatisfied()
    {
    }

    public bool IsMap => false;
    public new string Title => "Směry";
    public string Description => "";
    public DataTemplate? HeaderDataTemplate => new ResourceDictionary
    {
        Source = new Uri("WELNEVEL.AdminDirectionInfoPlugin;component/Graphic/ResourceDictionary.xaml", UriKind.Relative)
    }["DirectionHeaderDataTemplate"] as DataTemplate;
}

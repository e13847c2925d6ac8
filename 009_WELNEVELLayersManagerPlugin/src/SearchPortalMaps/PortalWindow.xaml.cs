using System;
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.LayersManagerPlugin.SearchPortalMaps;

/// <summary>
/// Pane "Portál": portal login, search and load of web maps, and the mobile map package. Its
/// DataContext is SearchPortalMapsViewModel, which also copies the PasswordBox by hand.
/// </summary>
public partial class PortalWindow : UserControl, IPluginWindow
{
    public bool IsMap => false;

    public string Title => "Portál";

    public string Description => "Konfigurace mapy z portálu";

    public DataTemplate HeaderDataTemplate => new ResourceDictionary { Source = new Uri("WELNEVEL.LayersManagerPlugin;component/Graphic/ResourceDictionary.xaml", UriKind.Relative) }["PortalWindowHeaderDataTemplate"] as DataTemplate;

    public PortalWindow()
    {
        InitializeComponent();
        Name = GetType().Name;
    }
}

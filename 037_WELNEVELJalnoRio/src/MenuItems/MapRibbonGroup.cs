/*
 * Registers a ribbon group, placed first under the home tab, that holds the map buttons.
 */
using Telerik.Windows.Controls;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems;

public class MapRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration() => new()
    {
        Path = $@"{nameof(HomeRibbonTab)}/",
        Index = 0,
        MenuType = MenuControlType.Button
    };

    public override System.Windows.FrameworkElement GetRegistrationControl() => new RadRibbonGroup()
    {
        Header = Resources.MapRibbonGroup_Header,
        Name = GetType().Name,
        Icon = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/mapGroup16.png", System.UriKind.Relative))
    };
}

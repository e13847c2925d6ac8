/*
 * Supplies a large ribbon button labelled as a database connection test, with an icon from the
 * plugin's Images folder. It registers the button at index 0 with menu type WindowRibbonTabGroup
 * and an empty path. Each GetRegistrationControl call builds a new button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ConnectionsStringConfig;

public class ConnStringAppMenuItem : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var item = new RadRibbonButton
        {
            Text = "Test připojení do DB",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/connection.png", UriKind.Relative)),
        };
        return item;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Index = 0,
            MenuType = MenuControlType.WindowRibbonTabGroup,
            Path = string.Empty
        };
    }
}

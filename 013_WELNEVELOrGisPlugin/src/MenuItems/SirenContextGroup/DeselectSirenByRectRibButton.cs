/*
 * Supplies the "Obdélník" toggle button for deselecting sirens by rectangle, at index 8 in the
 * siren selection group. The point deselect button is registered at the same index 8.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class DeselectSirenByRectRibButton : MenuControl
{
    /// <summary>
    /// This registration matches DeselectSirenByPntRibButton in path, index and menu type, and
    /// differs from it only in image and texts.
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "SirenRibbonTab/SelectSirenRibbonGroup",
            Index = 8,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // It carries the same "Obdélník" text as SelectSirenByRectRibButton; only the image and
        // the tooltip tell select and deselect apart.
        var button = new RadRibbonToggleButton
        {
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGISPlugin;component/Images/deselectSirenRect32.png", UriKind.Relative)),
            Size = ButtonSize.Large,
            Text = "Obdélník",
            ToolTip = "Odvybrat sirény obdélníkem"
        };
        return button;
    }
}

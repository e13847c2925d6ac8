/*
 * Supplies the "Polygon" toggle button for selecting sirens with a polygon, at index 6 in the
 * siren selection group. That index places it after the point (2) and rectangle (3) select
 * buttons.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class SelectSirenByPolyRibButton : MenuControl
{
    /// <summary>
    /// The path segments must match the Names set by SirenRibbonTab and SelectSirenRibbonGroup,
    /// which both come from their class names.
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "SirenRibbonTab/SelectSirenRibbonGroup",
            Index = 6,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // This is the only polygon tool in the group; there is no polygon deselect button
        // alongside it.
        var button = new RadRibbonToggleButton
        {
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGISPlugin;component/Images/selectSirenPoly32.png", UriKind.Relative)),
            Size = ButtonSize.Large,
            Text = "Polygon",
            ToolTip = "Výběr sirén polygonem"
        };
        return button;
    }
}

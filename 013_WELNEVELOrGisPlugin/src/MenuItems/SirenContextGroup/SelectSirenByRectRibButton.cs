/*
 * Supplies the "Obdélník" toggle button for selecting sirens by rectangle, at index 3 in the siren
 * selection group. That index places it between the point select button (2) and the polygon select
 * button (6).
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class SelectSirenByRectRibButton : MenuControl
{
    /// <summary>
    /// The path has no trailing slash, unlike "PplRibbonTab/PplStupenRibbonGroup/", and all siren
    /// buttons use this same form.
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "SirenRibbonTab/SelectSirenRibbonGroup",
            Index = 3,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The image selectSirenRect32.png sets this button apart from the deselect button that
        // shares its text.
        var button = new RadRibbonToggleButton
        {
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGISPlugin;component/Images/selectSirenRect32.png", UriKind.Relative)),
            Size = ButtonSize.Large,
            Text = "Obdélník",
            ToolTip = "Výběr sirén obdélníkem"
        };
        return button;
    }
}

/*
 * Supplies the "Bod" toggle button for selecting one siren, at index 2 in the siren selection
 * group. That index makes it the first select tool, after the clear button at 1.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class SelectSirenByPntRibButton : MenuControl
{
    /// <summary>
    /// The Index values 1, 2, 3, 6 and 8 across the siren buttons leave gaps, so a new button can
    /// be placed between them without renumbering.
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "SirenRibbonTab/SelectSirenRibbonGroup",
            Index = 2,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The "Bod" text is also used by the point deselect button; the tooltip and image set the
        // two apart.
        var button = new RadRibbonToggleButton
        {
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGISPlugin;component/Images/selectSirenPnt32.png", UriKind.Relative)),
            Size = ButtonSize.Large,
            Text = "Bod",
            ToolTip = "Výběr sirény bodem"
        };
        return button;
    }
}

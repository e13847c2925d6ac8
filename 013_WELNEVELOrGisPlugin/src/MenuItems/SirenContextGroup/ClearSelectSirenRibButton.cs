/*
 * Supplies the "Smazat" button at index 1 in the siren selection group. That index puts it ahead
 * of the select buttons at 2, 3 and 6 and the deselect buttons at 8.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class ClearSelectSirenRibButton : MenuControl
{
    /// <summary>
    /// The second path segment equals the Name that SelectSirenRibbonGroup gives its group through
    /// GetType().Name.
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "SirenRibbonTab/SelectSirenRibbonGroup",
            Index = 1,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // It is a plain button rather than a toggle, since clearing is a one-off action and not a
        // mode.
        var button = new RadRibbonButton()
        {
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGisPlugin;component/Images/clearSelection32.png", UriKind.Relative)),
            Size = ButtonSize.Large,
            Text = "Smazat",
            ToolTip = "Smazat výběr sirén"
        };
        return button;
    }
}

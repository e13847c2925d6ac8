/*
 * Supplies the "Bod" toggle button for deselecting a single siren, at index 8 in the siren
 * selection group. The rectangle deselect button uses the same index 8.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class DeselectSirenByPntRibButton : MenuControl
{
    /// <summary>
    /// The path segment "SelectSirenRibbonGroup" has to stay equal to the class name of
    /// SelectSirenRibbonGroup, because that class takes its Name from GetType().Name.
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
        // A toggle button is used here, as for the other select and deselect buttons in this
        // group.
        var button = new RadRibbonToggleButton
        {
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGISPlugin;component/Images/deselectSirenPnt32.png", UriKind.Relative)),
            Size = ButtonSize.Large,
            Text = "Bod",
            ToolTip = "Odvybrat sirénu"
        };
        return button;
    }
}

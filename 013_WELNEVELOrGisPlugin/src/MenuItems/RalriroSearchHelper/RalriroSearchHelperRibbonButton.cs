/*
 * Adds a large "Vyhledávací helper" button to the home tab's info group at index 20. The button
 * carries a binoculars image, the key tip "S" and a screen tip title.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.RalriroSearchHelper;

public class RalriroSearchHelperRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/InfoRibbonGroup/",
            Index = 20,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The button is a plain RadRibbonButton, not a toggle, so it holds no checked state.
        var button = new RadRibbonButton()
        {
            Text = "Vyhledávací helper",
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGISPlugin;component/Images/binocularsHlpr32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // "S" is the key the user presses after the ribbon key tips are shown.
        KeyTipService.SetAccessText(button, "S");
        ScreenTip.SetTitle(button, "Otevřít vyhledávací helper DispečerZZS");
        ScreenTip.SetDescription(button, "");
        return button;
    }
}

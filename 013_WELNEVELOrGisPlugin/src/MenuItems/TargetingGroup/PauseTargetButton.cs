/*
 * Supplies the "Pozastavit" toggle button at index 0 in the home tab's targeting group. The button
 * has a large image and a screen tip title but no key tip.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.TargetingGroup;

public class PauseTargetButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Being a toggle, the button holds a pressed or unpressed state, which suits pausing and
        // resuming.
        var button = new RadRibbonToggleButton()
        {
            Text = "Pozastavit",
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGisPlugin;component/Images/Pause.png", UriKind.Relative)),
            Size = ButtonSize.Large,
        };

        ScreenTip.SetTitle(button, "Pozastavit sledování");
        return button;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Index = 0,
            Path = "HomeRibbonTab/TargetingGroup/",
            MenuType = MenuControlType.Main,
        };
    }
}

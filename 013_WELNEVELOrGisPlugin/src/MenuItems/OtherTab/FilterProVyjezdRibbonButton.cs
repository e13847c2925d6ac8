/*
 * Builds a medium-size filter toggle button with an image, a screen-tip title and a key tip. It is
 * registered in the SavePropertiesRibbonGroup of the configuration tab and starts checked.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.OtherTab;

public class FilterProVyjezdRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 4 within SavePropertiesRibbonGroup. This Path has no trailing slash.
        return new MenuControlRegistration
        {
            Index = 4,
            MenuType = MenuControlType.RibbonTabItem,
            Path = "ConfigurationRibbonTab/SavePropertiesRibbonGroup"
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // ButtonSize.Medium is used here, whereas the other image buttons in these files are
        // Large.
        var button = new RadRibbonToggleButton
        {
            Text = "Filter",
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/filterVyjezd.png", UriKind.Relative)),
            Size = ButtonSize.Medium
        };
        // IsChecked is true, so the filter toggle starts in the on state.
        button.IsChecked = true;
        ScreenTip.SetTitle(button, "Nastaví filtraci objektů/opatření pro výjezd");
        KeyTipService.SetAccessText(button, "F");
        return button;
    }
}

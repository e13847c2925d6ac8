/*
 * Declares the large "Výběr" toggle button in the mode group, which keeps a checked state and has
 * no handler wired here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.ModeRibbonGroup;

public class SelectRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 2 follows EditRibbonToggleButton's Index 1 under "OSOSRibbonTab/ModeRibbonGroup".
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/ModeRibbonGroup",
            Index = 2,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Only LargeImage is assigned. The newSelect32 resource is shown at the Large size.
        var control = new RadRibbonToggleButton
        {
            Text = "Výběr",
            ToolTip = "Výběr prvku",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/newSelect32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // "V" is this toggle's key tip within the tab.
        KeyTipService.SetAccessText(control, "V");

        return control;
    }

}

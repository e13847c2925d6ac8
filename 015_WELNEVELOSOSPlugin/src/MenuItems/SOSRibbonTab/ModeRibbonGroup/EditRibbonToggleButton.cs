/*
 * Declares the large "Editace" toggle button in the mode group, which keeps a checked state and
 * has no handler wired here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.ModeRibbonGroup;

public class EditRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 puts it before SelectRibbonToggleButton (Index 2). The Path ends with
        // ModeRibbonGroup's type-derived Name.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/ModeRibbonGroup",
            Index = 1,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Only the 32px image is set, which matches Size Large.
        var control = new RadRibbonToggleButton
        {
            Text = "Editace",
            ToolTip = "Editace tvaru vybraného prvku",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/editShape32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // The key tip "E" differs from "V" on the sibling select toggle.
        KeyTipService.SetAccessText(control, "E");

        return control;
    }

}

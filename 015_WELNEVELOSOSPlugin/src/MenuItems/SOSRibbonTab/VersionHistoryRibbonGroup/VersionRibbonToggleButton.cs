/*
 * Declares the large "Verze" toggle button in the history group, which keeps a checked state and
 * has no handler attached here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.VersionHistoryRibbonGroup;

public class VersionRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 2 under "OSOSRibbonTab/VersionRibbonGroup", a segment that must equal
        // VersionRibbonGroup's type name.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/VersionRibbonGroup",
            Index = 2,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Only the history6 resource is set as LargeImage, which suits Size Large.
        var control = new RadRibbonToggleButton
        {
            Text = "Verze",
            ToolTip = "Zobrazí výběr dostupných verzí",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/history6.png", UriKind.Relative)),
            Size = ButtonSize.Large,
        };

        // "Z" is this toggle's key tip.
        KeyTipService.SetAccessText(control, "Z");

        return control;
    }

}

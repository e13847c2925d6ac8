/*
 * Builds the symbol gallery placed first in the OSOS tools group, sized to show five 65px items
 * across.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.ToolsRibbonGroup;

public class ToolsRibbonGallery : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Items are 65 by 65 px, and both viewports are 325 px wide, so a row fits 325 / 65 = 5
        // items, in the ribbon and in the popup alike.
        var control = new RadRibbonGallery
        {
            ItemWidth = 65,
            ItemHeight = 65,
            ViewportWidth = 325,
            PopupViewportWidth = 325,
            Icon = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/symbols32.png", UriKind.Relative)),
        };

        // The key tip is "N".
        KeyTipService.SetAccessText(control, "N");

        return control;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // This Path has both a leading and a trailing slash, unlike the other controls'
        // "OSOSRibbonTab/..." form.
        return new MenuControlRegistration
        {
            Index = 0,
            MenuType = MenuControlType.Ribbon,
            Path = "/OSOSRibbonTab/ToolsRibbonGroup/"
        };
    }
}

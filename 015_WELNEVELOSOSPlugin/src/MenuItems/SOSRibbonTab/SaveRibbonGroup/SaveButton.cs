/*
 * Declares the large "Odeslat na server" button in the OSOS save group. It has a key tip but no
 * tooltip and no click behaviour defined here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.SaveRibbonGroup;

public class SaveButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 2 under "OSOSRibbonTab/SaveRibbonGroup" depends on SaveRibbonGroup keeping its
        // class name.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/SaveRibbonGroup",
            Index = 2,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The upload16 image doubles as SaveRibbonGroup's icon. The 32px one shows at Size Large.
        var control = new RadRibbonButton
        {
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/upload32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/upload16.png", UriKind.Relative)),
            Size = ButtonSize.Large,
            Text = "Odeslat na server",
        };

        // The key tip is "U".
        KeyTipService.SetAccessText(control, "U");

        return control;
    }
}

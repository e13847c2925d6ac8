/*
 * Declares the large "Odstranit vybrané" button in the OSOS edit group, with a key tip but no
 * click behaviour defined here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditRibbonGroup;

public class RemoveSelectedRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 puts it before RemoveAllRibbonButton (Index 2) under
        // "OSOSRibbonTab/EditRibbonGroup", a Path that depends on EditRibbonGroup keeping its
        // class name.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/EditRibbonGroup",
            Index = 0,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // A new button and new bitmaps are made on each call. The deleteSelect 16px and 32px
        // images come from this assembly's resources.
        var control = new RadRibbonButton
        {
            Text = "Odstranit vybrané",
            ToolTip = "Odstraní vybrané grafické prvky",
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/deleteSelect16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/deleteSelect32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // "O" is the key-tip letter for this button. Its sibling in the group uses "S".
        KeyTipService.SetAccessText(control, "O");

        return control;
    }
}

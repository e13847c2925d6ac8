/*
 * Declares the large "Odstranit vše" button in the OSOS edit group, with a key tip but no click
 * behaviour defined here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditRibbonGroup;
public class RemoveAllRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 2 follows RemoveSelectedRibbonButton's Index 0 under the same Path, which ends
        // with EditRibbonGroup's type-derived Name.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/EditRibbonGroup",
            Index = 2,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Both delete images come from the plugin assembly's resources. With Size Large, the 32px
        // image is the one displayed.
        var control = new RadRibbonButton
        {
            Text = "Odstranit vše",
            ToolTip = "Odstraní veškerou nakreslenou grafiku",
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/delete16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/delete32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // The access key "S" applies inside the tab's key-tip level. OSOSRibbonTab uses the same
        // letter for the tab itself, which sits at the level above.
        KeyTipService.SetAccessText(control, "S");

        return control;
    }
}

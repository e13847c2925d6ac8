/*
 * Declares a large "Test OSOS (IPL)" button registered as an IconButton with an empty Path instead
 * of a ribbon position.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.SaveRibbonGroup;

public class TestAliveButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // MenuType IconButton with an empty Path, unlike the other classes in this folder, which
        // target ribbon Paths.
        return new MenuControlRegistration
        {
            Index = 0,
            MenuType = MenuControlType.IconButton,
            Path = string.Empty,
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Returned directly without a key tip, tooltip or small image, and the testAlive image is
        // used as LargeImage.
        return new RadRibbonButton
        {
            Size = ButtonSize.Large,
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/testAlive.png", UriKind.Relative)),
            Text = "Test OSOS (IPL)"
        };
    }
}

/*
 * Defines a large "Souřadnice" ribbon button for searching the map by entered coordinates. It is
 * registered at path HomeRibbonTab/InfoRibbonGroup/InfoWrapPanel/ with index 0, and carries key
 * tip S and a screen tip noting support for several coordinate systems.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.SpatialInfoPlugin.MenuItems.SpatianInfoActionsRibbonGroup;

public class CoordsSearchVisibleRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration()
        {
            Path = "HomeRibbonTab/InfoRibbonGroup/InfoWrapPanel/",
            Index = 0,
            MenuType = MenuControlType.Button
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Both images load from relative pack paths into the WELNEVEL.SpatialInfoPlugin assembly,
        // so those PNG files must be built into it as resources.
        RadRibbonButton radRibbonButton = new RadRibbonButton()
        {
            Text = "Souřadnice",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/binocularsXy32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/xy16.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        KeyTipService.SetAccessText(radRibbonButton, "S");
        ScreenTip.SetTitle(radRibbonButton, "Vyhledávání souřadnic");
        ScreenTip.SetDescription(radRibbonButton, "Vyhledání v mapě podle zadaných souřadnic. Podporuje různé souřadnicové systémy");

        return radRibbonButton;
    }
}

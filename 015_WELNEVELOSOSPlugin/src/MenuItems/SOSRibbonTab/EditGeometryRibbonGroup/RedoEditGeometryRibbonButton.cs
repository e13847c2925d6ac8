/*
 * Declares a large "Vpřed" ribbon button in the geometry-editing group, built fresh on each call
 * and with no click handler attached here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Size = Telerik.Windows.Controls.RibbonView.ButtonSize;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditGeometryRibbonGroup;

internal class RedoEditGeometryRibbonButton : MenuControl
{
    /// <summary>
    /// Path ends with EditGeometryRibbonGroup's type-derived Name. Index 2 places it before
    /// CancelEditGeometryRibbonButton, which uses Index 3 under the same Path.
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/EditGeometryRibbonGroup",
            Index = 2,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Both images load from this plugin's resources through relative pack URIs: forth32 serves
        // the Large size and forth16 the small size.
        var control = new RadRibbonButton
        {
            Text = "Vpřed",
            ToolTip = "Vrátí poslední změny",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/forth32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/forth16.png", UriKind.Relative)),
            Size = Size.Large
        };

        return control;
    }
}

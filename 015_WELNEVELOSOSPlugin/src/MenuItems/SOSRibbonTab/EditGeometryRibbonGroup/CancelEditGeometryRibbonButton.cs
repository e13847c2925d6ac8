/*
 * Declares a large "Zrušit" ribbon button for the OSOS tab's geometry-editing group.
 * GetRegistration supplies its placement and GetRegistrationControl builds the element, with no
 * click handler attached here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Size = Telerik.Windows.Controls.RibbonView.ButtonSize;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditGeometryRibbonGroup;

internal class CancelEditGeometryRibbonButton : MenuControl
{
    /// <summary>
    /// The last segment of Path equals the Name that EditGeometryRibbonGroup takes from its type
    /// name. Index 3 comes after RedoEditGeometryRibbonButton's Index 2 under the same Path.
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/EditGeometryRibbonGroup",
            Index = 3,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Each call creates a new button and new bitmaps from pack URIs into this plugin
        // assembly's Images folder: the 32px image for the large size and the 16px one for the
        // small size.
        var control = new RadRibbonButton
        {
            Text = "Zrušit",
            ToolTip = "Ukončí editaci bez uložení změn",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/cancel32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/cancel16.png", UriKind.Relative)),
            Size = Size.Large
        };
        return control;
    }
}

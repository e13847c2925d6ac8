/*
 * Declares the large "Měření" toggle button in the measure group. Being a toggle, it keeps a
 * checked state between clicks, and nothing here reacts to that state.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.MesureRibbonGroup;

public class MeasureRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 puts it before MeasureWrapPanel, which uses Index 5 under the same Path.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/MeasureRibbonGroup",
            Index = 1,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Only LargeImage is set. That covers the Large size chosen here, but no small image
        // exists if the size is reduced.
        var control = new RadRibbonToggleButton
        {
            Text = "Měření",
            ToolTip = "Zobrazí/Skryje měření daného prvku",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/MeasureSelect32.png", UriKind.Relative)),
            Size = ButtonSize.Large,
        };
        // The key tip "M" selects this toggle from the keyboard.
        KeyTipService.SetAccessText(control, "M");

        return control;
    }

}

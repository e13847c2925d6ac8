/*
 * Supplies a large toggle button labelled "I", registered at index 0 under the path
 * "PplRibbonTab/PplStupenRibbonGroup/". It pairs with Jpo2RibbonButton, which sits at index 2 in
 * the same path.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StupenGroup;

public class Jpo1RibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStupenRibbonGroup/",
            Index = 0,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The fixed width of 70 matches Jpo2RibbonButton, so the two toggles line up at the same
        // size.
        var button = new RadRibbonToggleButton()
        {
            Text = "I",
            Size = ButtonSize.Large,
            Width = 70
        };
        // Key tip "1" is the digit form of the Roman label "I".
        KeyTipService.SetAccessText(button, "1");
        return button;
    }
}

/*
 * Supplies a large toggle button labelled "II", registered at index 2 under the same path as
 * Jpo1RibbonButton. Index 2 places it after that button's index 0.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StupenGroup;

public class Jpo2RibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStupenRibbonGroup/",
            Index = 2,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The width of 70 matches Jpo1RibbonButton so both toggles render at the same size.
        var button = new RadRibbonToggleButton()
        {
            Text = "II",
            Size = ButtonSize.Large,
            Width = 70
        };
        // Key tip "2" is the digit form of the Roman label "II".
        KeyTipService.SetAccessText(button, "2");
        return button;
    }
}

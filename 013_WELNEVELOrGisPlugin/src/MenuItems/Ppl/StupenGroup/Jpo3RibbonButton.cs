/*
 * Builds a large toggle with caption III and a fixed width for the PPL Stupeň group, with key tip
 * 3.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StupenGroup;


public class Jpo3RibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // PplStupenRibbonGroup takes its Name from its class name, and that Name matches this path
        // segment.
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStupenRibbonGroup/",
            Index = 3,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    /// <summary>
    /// Width 70 matches Jpo4RibbonButton, so the two buttons are the same size.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "III",
            Size = ButtonSize.Large,
            Width = 70,
        };
        // The digit 3 is the key tip, even though the caption shows the Roman numeral.
        KeyTipService.SetAccessText(button, "3");
        return button;
    }

}

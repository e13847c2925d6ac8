/*
 * Creates a large toggle captioned Z, 70 wide, with key tip Z, registered in the PPL Stupeň group
 * after Jpo3RibbonButton.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StupenGroup;


public class Jpo4RibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 4 follows Jpo3RibbonButton's 3 under the same Path.
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStupenRibbonGroup/",
            Index = 4,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    /// <summary>
    /// Width 70 matches Jpo3RibbonButton. Both the caption and the key tip are Z.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Z",
            Size = ButtonSize.Large,
            Width = 70,
        };
        KeyTipService.SetAccessText(button, "Z");
        return button;
    }

}

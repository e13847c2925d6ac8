/*
 * Creates a large text toggle labelled "Rozpracovaný" with key tip R. It is the first button in
 * the PPL state group.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StateGroup;

public class RozpracovanyStateRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 is the lowest index used in the PPL state group.
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStateRibbonGroup/",
            Index = 0,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    /// <summary>
    /// No image is set, so the button shows only its text.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Rozpracovaný",
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "R");
        
        return button;
    }
}

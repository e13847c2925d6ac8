/*
 * Supplies a large text toggle labelled "Návrh" with key tip N, placed in the PPL state group.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StateGroup;

public class NavrhStateRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 follows Rozpracovaný (0) among this group's state buttons.
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStateRibbonGroup/",
            Index = 1,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    /// <summary>
    /// The initializer has a trailing comma, which C# allows; there is no image or screen tip.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Návrh",
            Size = ButtonSize.Large,
        };
        KeyTipService.SetAccessText(button, "N");
        return button;
    }
}

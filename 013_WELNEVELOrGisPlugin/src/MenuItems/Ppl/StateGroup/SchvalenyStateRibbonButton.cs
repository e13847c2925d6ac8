/*
 * Supplies a large text toggle labelled "Schvalený" with key tip S, registered in the PPL state
 * group.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StateGroup;

public class SchvalenyStateRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 3 lies between Ke schválení (2) and Aktuální (4).
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStateRibbonGroup/",
            Index = 3,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    /// <summary>
    /// This toggle has a caption and a key tip only, with no screen tip or image.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Schvalený",
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "S");
        return button;
    }
}

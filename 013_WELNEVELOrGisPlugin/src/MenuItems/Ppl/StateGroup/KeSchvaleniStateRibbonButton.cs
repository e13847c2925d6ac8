/*
 * Creates a text-only large toggle labelled "Ke schválení" with key tip K, registered in the PPL
 * state ribbon group.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StateGroup;

public class KeSchvaleniStateRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 2 comes after Návrh (1) and before Schvalený (3).
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStateRibbonGroup/",
            Index = 2,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    /// <summary>
    /// No screen tip is set; the key tip below is the only extra.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Ke schválení",
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "K");
        return button;
    }
}

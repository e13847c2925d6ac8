/*
 * Builds a text-only large toggle labelled "Pozastavený" with key tip P, registered in the PPL
 * state group.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StateGroup;

public class PozastavenyStateRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 5 is the highest index used in this group.
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStateRibbonGroup/",
            Index = 5,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    /// <summary>
    /// This toggle has a caption and a key tip only, with no image or checked state preset.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Pozastavený",
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "P");
        return button;
    }
}

/*
 * Builds a large text-only toggle labelled "Aktuální" for the PPL state group, with key tip A.
 * Index 4 places it after the Schvalený button.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StateGroup;

public class AktualniStateRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // The state group's indices run 0 to 5, from Rozpracovaný to Pozastavený.
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/PplStateRibbonGroup/",
            Index = 4,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    /// <summary>
    /// There is no image, so the caption text is all the button shows.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Aktuální",
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "A");
        return button;
    }
}

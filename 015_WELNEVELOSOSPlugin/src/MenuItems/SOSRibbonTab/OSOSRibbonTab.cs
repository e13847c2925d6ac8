/*
 * Builds the "OSOS" ribbon tab that holds all the OSOS groups and joins the contextual group, with
 * a screen tip and a key tip.
 */
using WELNEVEL.GisCore.WindowComponents;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab;

public class OSOSRibbonTab : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // ContextualGroupName is a literal that must equal OSOSContextualGroup's type-derived
        // Name. Name is this type name, which the groups' Paths start with.
        var control = new RadRibbonTab
        {
            Header = "OSOS",
            Name = GetType().Name,
            ContextualGroupName = "OSOSContextualGroup"
        };

        ScreenTip.SetTitle(control, "Obraz společné operační situace");
        ScreenTip.SetDescription(control, "Zobrazení grafiky tvořící obraz společné operační situace k aktivní události");
        // "S" is the tab-level key tip. RemoveAllRibbonButton reuses "S" inside the tab.
        KeyTipService.SetAccessText(control, "S");

        return control;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // The tab registers at the root Path "/" with Index 99.
        return new MenuControlRegistration
        {
            Index = 99,
            MenuType = MenuControlType.Ribbon,
            Path = "/"
        };
    }
}

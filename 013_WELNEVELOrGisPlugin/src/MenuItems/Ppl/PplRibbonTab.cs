/*
 * Builds the "PPL" ribbon tab, ties it to PplContextualGroup, and registers it as a main control
 * at index 99 under the root path "/". Screen tip and key tip both carry the same "PPL" text.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl;

public class PplRibbonTab : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var tab = new RadRibbonTab
        {
            Header = "PPL",
            Name = GetType().Name,
            ContextualGroupName = typeof(PplContextualGroup).Name
        };
        ScreenTip.SetTitle(tab, "PPL");
        ScreenTip.SetDescription(tab, "PPL");
        KeyTipService.SetAccessText(tab, "PPL");
        return tab;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Index = 99,
            MenuType = MenuControlType.Main,
            Path = "/"
        };
    }
}

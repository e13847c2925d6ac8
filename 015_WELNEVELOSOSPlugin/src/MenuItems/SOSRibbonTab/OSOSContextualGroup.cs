/*
 * Declares the light-green "OSOS" contextual tab group, registered with an empty Path under the
 * ContextualGroup menu type.
 */
using WELNEVEL.GisCore.WindowComponents;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab;

public class OSOSContextualGroup : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Name becomes "OSOSContextualGroup", the literal that OSOSRibbonTab puts in
        // ContextualGroupName, so renaming this class breaks that link. SelectFirstTabOnActivation
        // is false, so activating the group does not switch the ribbon to its first tab.
        var control = new RadRibbonContextualGroup
        {
            Name = GetType().Name,
            Header = "OSOS",
            Color = Brushes.LightGreen,
            SelectFirstTabOnActivation = false
        };

        return control;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Index = 0,
            MenuType = MenuControlType.ContextualGroup,
            Path = string.Empty
        };
    }

}

/*
 * Builds a pink contextual group with an empty header and registers it as a main contextual group
 * at index 0. SirenRibbonTab joins it through a name literal.
 */
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class SirenContextualGroup : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var contextGroup = new RadRibbonContextualGroup
        {
            Name = GetType().Name,
            Header = "",
            Color = Brushes.LightPink,
            SelectFirstTabOnActivation = false
        };

        return contextGroup;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Index = 0,
            MenuType = MenuControlType.MainContextualGroup,
            Path = string.Empty
        };
    }
}

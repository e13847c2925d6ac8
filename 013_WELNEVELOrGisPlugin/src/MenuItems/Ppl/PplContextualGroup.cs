/*
 * Builds the yellow contextual ribbon group headed "PPL" and registers it as a main contextual
 * group with index 0 and an empty path. PplRibbonTab joins this group by matching the Name set
 * here.
 */
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl;

public class PplContextualGroup : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var contextGroup = new RadRibbonContextualGroup
        {
            Name = GetType().Name,
            Header = "PPL",
            Color = Brushes.LightGoldenrodYellow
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

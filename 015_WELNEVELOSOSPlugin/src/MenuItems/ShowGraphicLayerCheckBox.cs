/*
 * Supplies a menu control to the host: one method builds a labelled WPF checkbox with a tooltip
 * and margin, and the other says where it is registered, under the dynamic layers visibility
 * expander of the layers tree.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OSOSPlugin.MenuItems;

public class ShowGraphicLayerCheckBox : MenuControl
{
    /// <summary>
    /// Checkbox určený k zapínání a vypínání vrstvy OSOS
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        var box = new CheckBox
        {
            Content = "OSOS",
            ToolTip = "Obraz společné operační situace",
            Margin = new Thickness(6, 4, 4, 0),
        };
        return box;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "DynamicLayersVisibilityExpander",
            Index = 11,
            MenuType = MenuControlType.LayersTree
        };
    }
}

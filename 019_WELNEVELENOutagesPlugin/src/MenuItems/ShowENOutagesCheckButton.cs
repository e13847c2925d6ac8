/*
 * Registers a check button at position 11 under the dynamic layers visibility expander. It also
 * supplies the labelled checkbox with a tooltip that the menu shows for that entry. No event
 * handlers are attached to the checkbox here.
 */
using WELNEVEL.GisCore.WindowComponents;
using System.Windows.Controls;
using System.Windows;

namespace WELNEVEL.ENOutagesPlugin.MenuItems;

public class ShowENOutagesCheckButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "DynamicLayersVisibilityExpander",
            Index = 11,
            MenuType = MenuControlType.CheckButton,
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var outagesCheckBox = new CheckBox
        {
            Content = "Výpadky elektřiny",
            ToolTip = "Výpadky v dodávce elektřiny",
            Margin = new Thickness(6, 4, 4, 0),
        };

        return outagesCheckBox;
    }
}

/*
 * Registers a checkbox labelled "Dopravní info" in the dynamic-layers expander at index 10. The
 * view model binds its IsChecked to overlay visibility and its Visibility to IsUseJsdi.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JsdiPlugin.MenuItems;

public class ShowJsdiCheckButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        var reg = new MenuControlRegistration();
        reg.Path = "DynamicLayersVisibilityExpander";
        reg.Index = 10;
        reg.MenuType = MenuControlType.LayersComplexExpander;
        return reg;
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var checkBox = new CheckBox();
        checkBox.Content = "Dopravní info";
        checkBox.Margin = new System.Windows.Thickness(6, 4, 4, 0);
        return checkBox;
    }
} 

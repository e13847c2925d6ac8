/*
 * Builds the "Editace" ribbon group on the OSOS tab, which the two remove buttons target by its
 * type name in their Path.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditRibbonGroup;

public class EditRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 5 is also the value MeasureRibbonGroup registers under the same "OSOSRibbonTab/"
        // Path, so Index alone does not separate these two groups.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/",
            Index = 5,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name is the type name, the value matched by "OSOSRibbonTab/EditRibbonGroup" in
        // RemoveSelectedRibbonButton and RemoveAllRibbonButton. The icon is a 16px resource image.
        var control = new RadRibbonGroup
        {
            Header = "Editace",
            ToolTip = "Editace grafických prvků",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/editShape16.png", UriKind.Relative))
        };
        return control;
    }
}

/*
 * Registers an ordered wrap panel as the first item (index 0) of the geometry group on the note
 * map ribbon tab, laid out as wrap items. The panel is named after this class.
 */
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

public class GeometryWrapPanel : WELNEVEL.GisCore.WindowComponents.MenuControl
{
    public override WELNEVEL.GisCore.WindowComponents.MenuControlRegistration GetRegistration() =>

        new()
        {
            Path = @"NoteMapRibbonTab/GeometryRibbonGroup/",
            Index = 0,
            MenuType = MenuControlType.WrapItems
        };

    public override System.Windows.FrameworkElement GetRegistrationControl() =>
        new RadOrderedWrapPanel()
        {
            Margin = new Thickness(0, 0, 0, 0),
            Name = GetType().Name,
        };
    
}

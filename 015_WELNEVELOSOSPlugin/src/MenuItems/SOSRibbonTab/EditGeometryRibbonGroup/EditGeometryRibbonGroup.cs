/*
 * Builds the "Editace geometrie" ribbon group, which the Redo and Cancel buttons target through
 * the Path "OSOSRibbonTab/EditGeometryRibbonGroup".
 */
using WELNEVEL.GisCore.WindowComponents;
using System.Windows;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditGeometryRibbonGroup;

public class EditGeometryRibbonGroup : MenuControl
{
    /// <summary>
    /// Index 2 under "OSOSRibbonTab/" falls between ModeRibbonGroup (1) and VersionRibbonGroup (3).
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/",
            Index = 2,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name comes from GetType().Name, so renaming this class changes the value the child
        // buttons' literal Path strings must match.
        var control = new RadRibbonGroup
        {
            Header = "Editace geometrie",
            ToolTip = "Skupina editace geometrie",
            Name = GetType().Name,
        };
        return control;
    }
}

/*
 * Builds the buffer settings panel: a non-editable ribbon combo for the distance unit and a plain
 * TextBox for the distance, both exposed as public properties and wrapped in a
 * RadOrderedWrapPanel. The combo is created with no items, and both properties stay null until
 * GetRegistrationControl runs.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.GraphicOperation;

using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

public class BufferOptionPanel : MenuControl
{
    public RadRibbonComboBox DistancUnitComboBox { get; set; }
    public TextBox DistancetTextBox { get; set; }

    public override FrameworkElement GetRegistrationControl()
    {
        var wrapPanel = new RadOrderedWrapPanel() { Name = GetType().Name };
        this.DistancUnitComboBox = new RadRibbonComboBox()
        {
            Width = 100, IsEditable = false
        };
        ScreenTip.SetTitle(this.DistancUnitComboBox, "Jednotky obálky");
        ScreenTip.SetDescription(this.DistancUnitComboBox, "");

        // The distance is free text, so code reading DistancetTextBox.Text has to parse it and
        // handle empty or non-numeric input.
        this.DistancetTextBox = new TextBox() { Width = 100 };
        ScreenTip.SetTitle(this.DistancetTextBox, "Velikost obálky");
        ScreenTip.SetDescription(this.DistancetTextBox, "");
        
        wrapPanel.Children.Add(this.DistancUnitComboBox);
        wrapPanel.Children.Add(this.DistancetTextBox);

        return wrapPanel;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/GraphicOperationRibbonGroup", Index = 5, MenuType = MenuControlType.RadRibbonButton
        };
    }
}

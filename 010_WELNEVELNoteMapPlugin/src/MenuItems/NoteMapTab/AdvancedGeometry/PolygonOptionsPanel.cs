/*
 * Builds a ribbon panel for polygon appearance with four controls: a combo of every FillType
 * value, an integer up-down for border thickness, and separate pickers for fill and border color.
 * GetRegistrationControl creates them, exposes them through the public properties and returns them
 * in a RadOrderedWrapPanel named after the runtime type. GetRegistration gives the placement
 * record.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.AdvancedGeometry;

using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.NoteMapPlugin.Model;

internal class PolygonOptionsPanel : MenuControl
{
    /// <summary>
    /// All four are null before GetRegistrationControl runs and are replaced on every call, so they
    /// should be read only after the panel has been built.
    /// </summary>
    public RadComboBox FillTypeComboBox { get; set; }
    public RadNumericUpDown BorderThicknessNumUpDown { get; set; }
    public RadColorPicker FillColorPicker { get; set; }
    public RadColorPicker BorderColorPicker { get; set; }

    public override FrameworkElement GetRegistrationControl()
    {
        // The Name comes from GetType().Name, so a subclass would carry its own type name rather
        // than PolygonOptionsPanel.
        var wrapPanel = new RadOrderedWrapPanel { Name = GetType().Name };

        this.FillTypeComboBox
            = new RadComboBox
            {
                ToolTip = "Výběr výplně",
                Width = 80,
                ItemsSource = Enum.GetValues(typeof(FillType)).Cast<FillType>()
            };

        this.BorderThicknessNumUpDown = new RadNumericUpDown
        {
            IsInteger = true,
            Width = 50
        };

        this.FillColorPicker
            = new RadColorPicker
            {
                ToolTip = "Vybere barvu výplně",
                MainPaletteHeaderText = "Barvy motivu",
                StandardPaletteHeaderText = "Standardní barvy",
                StandardPaletteVisibility = System.Windows.Visibility.Visible,
                NoColorVisibility = System.Windows.Visibility.Visible,
                NoColorText = "Bez výplně",
                AutomaticColor = System.Windows.Media.Colors.Transparent,
                IsRecentColorsActive = true,
                RecentColorsHeaderText = "Naposledy použité",
            };

        // Set up the same way as the fill picker except for its tooltip; the two pickers hold
        // independent selections.
        this.BorderColorPicker
            = new RadColorPicker
            {
                ToolTip = "Vybere barvu ohraničení",
                MainPaletteHeaderText = "Barvy motivu",
                StandardPaletteHeaderText = "Standardní barvy",
                StandardPaletteVisibility = System.Windows.Visibility.Visible,
                NoColorVisibility = System.Windows.Visibility.Visible,
                NoColorText = "Bez výplně",
                AutomaticColor = System.Windows.Media.Colors.Transparent,
                IsRecentColorsActive = true,
                RecentColorsHeaderText = "Naposledy použité",
            };

        // The order of these Add calls sets the order in the panel: fill type, thickness, fill
        // color, border color.
        wrapPanel.Children.Add(this.FillTypeComboBox);
        wrapPanel.Children.Add(this.BorderThicknessNumUpDown);
        wrapPanel.Children.Add(this.FillColorPicker);
        wrapPanel.Children.Add(this.BorderColorPicker);

        return wrapPanel;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/GeometryOptionsRibbonGroup", Index = 0, MenuType = MenuControlType.RadRibbonButton
        };
    }
}

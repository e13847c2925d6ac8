/*
 * Builds a ribbon panel of three controls for line appearance: a combo listing every LineType
 * value, an integer up-down and a color picker. GetRegistrationControl creates the controls,
 * stores them in the public properties and returns them wrapped in a RadOrderedWrapPanel, while
 * GetRegistration supplies the placement record.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.AdvancedGeometry;

using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.NoteMapPlugin.Model;

internal class LineOptionsPanel : MenuControl
{
    /// <summary>
    /// These three properties stay null until GetRegistrationControl runs, and each later call
    /// replaces them with new controls.
    /// </summary>
    public RadComboBox LineTypeComboBox { get; set; }
    public RadNumericUpDown ThicknessNumUpDown { get; set; }
    public RadColorPicker ColorPicker { get; set; }

    public override FrameworkElement GetRegistrationControl()
    {
        var wrapPanel = new RadOrderedWrapPanel { Name = GetType().Name };

        // Enum.GetValues yields the LineType values sorted by their underlying numeric value, and
        // no item is preselected, so SelectedItem stays null until the user picks one.
        this.LineTypeComboBox
            = new RadComboBox
            {
                ToolTip = "Výběr stylu",
                Width = 80,
                ItemsSource = Enum.GetValues(typeof(LineType)).Cast<LineType>()
            };

        this.ThicknessNumUpDown = new RadNumericUpDown
        {
            IsInteger = true,
            Width = 50
        };

        this.ColorPicker
            = new RadColorPicker
            {
                ToolTip = "Vybere barvu čáry",
                MainPaletteHeaderText = "Barvy motivu",
                StandardPaletteHeaderText = "Standardní barvy",
                StandardPaletteVisibility = System.Windows.Visibility.Visible,
                NoColorVisibility = System.Windows.Visibility.Visible,
                NoColorText = "Bez výplně",
                AutomaticColor = System.Windows.Media.Colors.Transparent,
                IsRecentColorsActive = true,
                RecentColorsHeaderText = "Naposledy použité",
            };

        // The order of these Add calls fixes the order in the panel: line type, thickness, color.
        wrapPanel.Children.Add(this.LineTypeComboBox);
        wrapPanel.Children.Add(this.ThicknessNumUpDown);
        wrapPanel.Children.Add(this.ColorPicker);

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

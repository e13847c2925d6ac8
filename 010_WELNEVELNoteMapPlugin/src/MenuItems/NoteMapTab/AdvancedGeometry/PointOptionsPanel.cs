/*
 * Builds a ribbon panel for point appearance: a combo of every PointType value, an integer up-down
 * and a color picker. Only GetRegistrationControl assigns the public properties, so it must run
 * before they are read. GetRegistration returns the same path and index as the line and polygon
 * panels.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.AdvancedGeometry;

using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.NoteMapPlugin.Model;

internal class PointOptionsPanel : MenuControl
{
    public RadComboBox PointTypeComboBox { get; set; }
    public RadNumericUpDown SizeUpDown { get; set; }
    public RadColorPicker ColorPicker { get; set; }

    public override FrameworkElement GetRegistrationControl()
    {
        var wrapPanel = new RadOrderedWrapPanel { Name = GetType().Name };

        this.PointTypeComboBox
            = new RadComboBox
            {
                ToolTip = "Výběr bodu",
                Width = 80,
                ItemsSource = Enum.GetValues(typeof(PointType)).Cast<PointType>()
            };

        // Integer-only entry; no Minimum or Maximum is set here, so the range is whatever
        // RadNumericUpDown uses by default.
        this.SizeUpDown = new RadNumericUpDown
        {
            IsInteger = true,
            Width = 50
        };

        // AutomaticColor is Transparent and the no-color option is shown, so the picker can yield
        // a fully transparent color as well as palette choices.
        this.ColorPicker
            = new RadColorPicker
            {
                ToolTip = "Vybere barvu bodu",
                MainPaletteHeaderText = "Barvy motivu",
                StandardPaletteHeaderText = "Standardní barvy",
                StandardPaletteVisibility = System.Windows.Visibility.Visible,
                NoColorVisibility = System.Windows.Visibility.Visible,
                NoColorText = "Bez výplně",
                AutomaticColor = System.Windows.Media.Colors.Transparent,
                IsRecentColorsActive = true,
                RecentColorsHeaderText = "Naposledy použité",
            };

        wrapPanel.Children.Add(this.PointTypeComboBox);
        wrapPanel.Children.Add(this.SizeUpDown);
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

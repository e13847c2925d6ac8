/*
 * Builds a ribbon panel of text-styling inputs: an integer size box, a text color picker and a
 * background color picker. It registers the panel at the first position of the geometry options
 * group in the note map tab. The three controls are exposed as properties so other code can read
 * them, but they stay null until GetRegistrationControl has run, because they are created only
 * there.
 */
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using System.Windows;
using System.Windows.Media;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.AdvancedGeometry;

internal class TextOptionsPanel : MenuControl
{
	public RadNumericUpDown SizeUpDown { get; set; }
	public RadColorPicker ColorPicker { get; set; }
	public RadColorPicker BackgroundColorPicker { get; set; }

	public override FrameworkElement GetRegistrationControl()
	{
		// The panel is named after this type, so a subclass gets its own name.
		RadOrderedWrapPanel wrapPanel = new() { Name = GetType().Name };

		// IsInteger restricts the size to whole numbers.
		SizeUpDown = new RadNumericUpDown { IsInteger = true, Width = 50 };

		// Automatic color is transparent and the no-color option is shown, so text can be left
		// without a color.
		ColorPicker = new RadColorPicker
		{
			ToolTip = "Vybere barvu textu",
			MainPaletteHeaderText = "Barvy motivu",
			StandardPaletteHeaderText = "Standardní barvy",
			StandardPaletteVisibility = Visibility.Visible,
			NoColorVisibility = Visibility.Visible,
			NoColorText = "Bez výplně",
			AutomaticColor = Colors.Transparent,
			IsRecentColorsActive = true,
			RecentColorsHeaderText = "Naposledy použité"
		};

		BackgroundColorPicker = new RadColorPicker
		{
			ToolTip = "Vybere barvu pozadí",
			MainPaletteHeaderText = "Barvy motivu",
			StandardPaletteHeaderText = "Standardní barvy",
			StandardPaletteVisibility = Visibility.Visible,
			NoColorVisibility = Visibility.Visible,
			NoColorText = "Bez výplně",
			AutomaticColor = Colors.Transparent,
			IsRecentColorsActive = true,
			RecentColorsHeaderText = "Naposledy použité"
		};

		// The order of adding sets the left-to-right order: size, text color, background.
		wrapPanel.Children.Add(SizeUpDown);
		wrapPanel.Children.Add(ColorPicker);
		wrapPanel.Children.Add(BackgroundColorPicker);

		return wrapPanel;
	}

	public override MenuControlRegistration GetRegistration()
	{
		// Path places the panel in the ribbon tab and group; Index 0 puts it first there.
		return new MenuControlRegistration
		{
			Path = "NoteMapRibbonTab/GeometryOptionsRibbonGroup",
			Index = 0,
			MenuType = MenuControlType.LeftSideControl,
		};
	}
}

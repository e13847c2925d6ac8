/*
 * Switches the application-wide Telerik theme and overrides colors on that theme's static palette.
 * Each method first assigns StyleManager.ApplicationTheme, then writes ARGB hex values, parsed by
 * ColorConverter, into the matching palette singleton. One method uses the Windows8 theme with a
 * light palette, and the other uses the VisualStudio2019 theme with dark grays and blue accents.
 * Calling the other method later replaces the application theme, but the values already written to
 * the first palette stay on its singleton.
 */
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace TelerikUtils
{
 public static class ThemeColors
 {
 public static void SetAzureMistPalette()
 {
 // Set theme settings
 var theme = new Windows8Theme();
 // The theme is assigned before its palette colors are set, and both methods follow this order.
 StyleManager.ApplicationTheme = theme;
 Windows8Palette.Palette.AccentColor =
 (Color)ColorConverter.ConvertFromString("#FF4D8AA7");
 Windows8Palette.Palette.BasicColor =
 (Color)ColorConverter.ConvertFromString("#FF97CAE2");
 Windows8Palette.Palette.StrongColor =
 (Color)ColorConverter.ConvertFromString("#FF3A3636");
 Windows8Palette.Palette.MainColor =
 (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
 Windows8Palette.Palette.MarkerColor =
(Color)ColorConverter.ConvertFromString("#FF000000");
 // Disabled elements are drawn at 30 percent opacity.
 Windows8Palette.Palette.DisabledOpacity = 0.3;
 }

 /// <summary>
 /// Sets the same kind of values as the light palette, but on the VisualStudio2019 palette, which
 /// exposes more color slots, such as accent states, validation, headers, docking and read-only
 /// colors.
 /// </summary>
 public static void SetExpressionDarkPalette()
 {
 var theme = new VisualStudio2019Theme();
 StyleManager.ApplicationTheme = theme;
 VisualStudio2019Palette.Palette.AccentColor =
 (Color)ColorConverter.ConvertFromString("#FF007ACC");
 VisualStudio2019Palette.Palette.AccentMainColor =
 (Color)ColorConverter.ConvertFromString("#FF3399FF");
 VisualStudio2019Palette.Palette.AccentDarkColor =
 (Color)ColorConverter.ConvertFromString("#FF006EB8");
 VisualStudio2019Palette.Palette.AccentSecondaryDarkColor =
 (Color)ColorConverter.ConvertFromString("#FF005791");
 VisualStudio2019Palette.Palette.AccentMouseOverColor =
 (Color)ColorConverter.ConvertFromString("#FF40AFFF");
 VisualStudio2019Palette.Palette.AccentFocusedColor =
 (Color)ColorConverter.ConvertFromString("#FF33BBFF");
 VisualStudio2019Palette.Palette.AccentForegroundColor =
 (Color)ColorConverter.ConvertFromString("#FF98C5E3");
 VisualStudio2019Palette.Palette.ValidationColor =
 (Color)ColorConverter.ConvertFromString("#FFE51400");
 VisualStudio2019Palette.Palette.BasicColor =
 (Color)ColorConverter.ConvertFromString("#FF555555");
 VisualStudio2019Palette.Palette.SemiBasicColor =
 (Color)ColorConverter.ConvertFromString("#FF656565");
 VisualStudio2019Palette.Palette.PrimaryColor =
 (Color)ColorConverter.ConvertFromString("#FF2D2D30");
 VisualStudio2019Palette.Palette.SecondaryColor =
 (Color)ColorConverter.ConvertFromString("#FF3F3F46");
 VisualStudio2019Palette.Palette.MarkerColor =
 (Color)ColorConverter.ConvertFromString("#FFF1F1F1");
 VisualStudio2019Palette.Palette.MarkerInvertedColor =
 (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
 VisualStudio2019Palette.Palette.IconColor =
 (Color)ColorConverter.ConvertFromString("#FFF1F1F1");
 VisualStudio2019Palette.Palette.AlternativeColor =
 (Color)ColorConverter.ConvertFromString("#FF1B1B1C");
 VisualStudio2019Palette.Palette.MouseOverColor =
 (Color)ColorConverter.ConvertFromString("#FF3E3E40");
 VisualStudio2019Palette.Palette.ComplementaryColor =
 (Color)ColorConverter.ConvertFromString("#FF434346");
 VisualStudio2019Palette.Palette.MainColor =
 (Color)ColorConverter.ConvertFromString("#FF252526");
 VisualStudio2019Palette.Palette.HeaderColor =
 (Color)ColorConverter.ConvertFromString("#FF2B71A0");
 VisualStudio2019Palette.Palette.DockingBackgroundColor =
 (Color)ColorConverter.ConvertFromString("#FF111112");
 // Uses the same value as MainColor, so read-only backgrounds match the main background, and only
 // the border and opacity set them apart.
 VisualStudio2019Palette.Palette.ReadOnlyBackgroundColor =
 (Color)ColorConverter.ConvertFromString("#FF252526");
 VisualStudio2019Palette.Palette.ReadOnlyBorderColor =
 (Color)ColorConverter.ConvertFromString("#FF555555");
 VisualStudio2019Palette.Palette.DisabledOpacity = 0.3;
 // Read-only content stays at 0.6 opacity, more visible than disabled content at 0.3.
 VisualStudio2019Palette.Palette.ReadOnlyOpacity = 0.6;
 }
 }
}

/*
 * Declares registration of a WPF element as an expander with its text, image, ribbon button path
 * and position, an optional window size and an optional map context menu entry. Omitted sizes and
 * position default to zero, and the menu entry defaults to null. The returned record carries the
 * id that the three events report, plus the created toggle button, menu item and busy indicator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.Expander
{
    public interface IExpanderManager
    {
        ExpanderData RegisterExpander(FrameworkElement content, string expanderText, System.String imageUri,
            string ribbonButtonPath, int ribbonPosition = 0, int windowWidth = 0, int windowHeight = 0, Tuple<string, int> mapContextMenu = null);

        event ControlStateChangedHandler ControlStateChanged;
        event WindowLoadedHandler WindowLoaded;
        event WindowSizeChangedHandler WindowSizeChanged;

        public record ExpanderData(int Id, RadRibbonToggleButton ToggleButton, MenuItem MenuItem, RadBusyIndicator BusyIndicator);
    }
}

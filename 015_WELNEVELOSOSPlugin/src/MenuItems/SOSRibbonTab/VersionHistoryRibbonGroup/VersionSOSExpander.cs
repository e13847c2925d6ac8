/*
 * Builds an expanded side panel titled "Verze SOS" whose header carries a small close button,
 * registered under the SideVesionHistory menu type with an empty Path. The close button is exposed
 * through CloseButton so other code can attach behaviour. That property is null until
 * GetRegistrationControl runs and is replaced on every call.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.VersionHistoryRibbonGroup;

public class VersionSOSExpander : MenuControl
{
    /// <summary>
    /// Holds the button from the latest GetRegistrationControl call only. A reference kept from an
    /// earlier call points at a button no longer in the returned header.
    /// </summary>
    public RadButton CloseButton { get; set; }
    public override FrameworkElement GetRegistrationControl()
    {
        // The 16px remove image is drawn at 12 by 12, and a transparent border keeps the button
        // visually light in the header.
        CloseButton = new RadButton
        {
            Content = new Image
            {
                Source = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/remove16.png", UriKind.Relative)),
                Width = 12,
                Height = 12
            },
            BorderBrush = Brushes.Transparent
        };

        // With LastChildFill true, the TextBlock, as the last child, takes the remaining width.
        // The CloseButton has to stay before it, or the button would stretch instead.
        var header = new DockPanel
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            LastChildFill = true,
            Children =
            {
                CloseButton,
                new TextBlock
                {
                    Text = "Verze SOS",
                    FontSize = 16
                }
            }
        };

        // Docking CloseButton right pins it to the header's right edge. Setting this attached
        // property after the panel is built still applies at layout.
        DockPanel.SetDock(CloseButton, Dock.Right);

        // The margin is 10 px left, right and bottom, with none on top, and IsExpanded makes the
        // panel start opened.
        var control = new RadExpander
        {
            Header = header,
            Margin = new Thickness(10, 0, 10, 10),
            IsExpanded = true
        };

        return control;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = string.Empty,
            Index = 0,
            MenuType = MenuControlType.SideVesionHistory
        };
    }
}

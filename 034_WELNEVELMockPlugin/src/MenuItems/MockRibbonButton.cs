/*
 * Defines a ribbon menu entry: one method tells the host where to place it, the other builds the
 * WPF button shown there, with an icon and a label side by side.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MockPlugin.MenuItems
{
    /// <summary>
    /// Testovací menu položka přidávající tlačítko do hlavní ribbon lišty.
    /// Reprezentuje předdefinovaný typ menu (MenuControlType.Predefined = 1).
    /// </summary>
    internal class MockRibbonButton : MenuControl
    {
        /// <summary>
        /// Returns the placement data the host reads to put this control on the ribbon.
        /// </summary>
        public override MenuControlRegistration GetRegistration()
        {
            // The part after the slash is empty, so the path names the home tab but no group.
            return new MenuControlRegistration
            {
                // Path odděluje tab a skupinu: "TAB_NAME/GROUP_NAME"
                Path = "HomeRibbonTab/",
                Index = 0,
                MenuType = MenuControlType.Predefined // Zobrazí se v horní ribbon liště
            };
        }

        /// <summary>
        /// Each call builds a new element tree, and nothing is cached between calls.
        /// </summary>
        public override FrameworkElement GetRegistrationControl()
        {
            var content = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            // The relative pack URI names the plugin assembly, so the image must be embedded there
            // as a resource.
            content.Children.Add(new Image
            {
                Source = new BitmapImage(new Uri("/WELNEVEL.MockPlugin;component/Images/test32.png", UriKind.Relative)),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            });
            content.Children.Add(new TextBlock
            {
                Text = "Testovací okno",
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            });
            // A transparent background and border leave only the icon and gray text visible.
            return new Button
            {
                Content = content,
                ToolTip = "Otevře testovací okno",
                Height = 40,
                Background = System.Windows.Media.Brushes.Transparent,
                BorderBrush = System.Windows.Media.Brushes.Transparent,
                Foreground = System.Windows.Media.Brushes.Gray
            };
        }
    }
}

/*
 * Builds an expanded overlay expander whose header holds a title and a small close button. The
 * close button is kept in a public property so other code can reach it after the control is built.
 * The registration places the expander in the OverlayExpander slot with an empty Path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using ContentControl = System.Windows.Controls.ContentControl;
using Control = System.Windows.Controls.Control;
using Image = System.Windows.Controls.Image;
using Panel = System.Windows.Controls.Panel;

namespace WELNEVEL.OrGISPlugin.MenuItems.OtherTab;

public class SAPExpander : MenuControl
{
    /// <summary>
    /// Holds the close button from the latest GetRegistrationControl call. It is null before that
    /// method runs, and each call replaces it with a new button.
    /// </summary>
    public RadButton CloseButton { get; private set; }
    public override FrameworkElement GetRegistrationControl()
    {
        // The button shows a 12×12 image from the plugin's resources. A transparent border leaves
        // only the icon visible.
        var closBut = new RadButton
        {
            Content = new Image
            {
                Source = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/remove16.png",UriKind.Relative)),
                Width = 12,
                Height = 12

            },
            BorderBrush = Brushes.Transparent,
        };
        CloseButton = closBut;
        var header = new DockPanel()
        {
            LastChildFill=true, HorizontalAlignment=HorizontalAlignment.Stretch,
        };
        // The close button is added before the title. Together with SetDock Right and
        // LastChildFill, this keeps the button at the right edge while the title, added last,
        // fills the remaining width.
        header.Children.Add(CloseButton);
        DockPanel.SetDock(CloseButton, Dock.Right);
        header.Children.Add(new TextBlock { Text="Síly a prostředky",FontSize=16});
        
        // IsExpanded is true, so the content area starts open. The margin of 10 on the left, right
        // and bottom and 0 on top keeps the expander off the edges.
        var registration = new RadExpander
        {
            Margin=new Thickness(10,0,10,10),
            Header = header,
            IsExpanded = true
        };
        return registration;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 with the OverlayExpander type. This is the only registration here that uses that
        // type.
        return new MenuControlRegistration
        {
            Path = "",
            Index = 0,
            MenuType = MenuControlType.OverlayExpander
        };
    }
}

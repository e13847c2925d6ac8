using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

/// <summary>
/// Button that sends the current siren selection to the server. Its image paths point to the
/// WELNEVEL.OSOSPlugin assembly, not OrGISPlugin, so that assembly must be loaded.
/// </summary>
public class ActivateSirenButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "SirenRibbonTab/SendSirenRibbonGroup",
            Index = 1,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonButton()
        {
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OSOSPlugin;component/Images/upload32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri(@"/WELNEVEL.OSOSPlugin;component/Images/upload16.png", UriKind.Relative)),
            Size = ButtonSize.Large,
            Text = "Odeslat na server",
            ToolTip = "Odeslat výběr sirén na server"
        };
        return button;
    }
}

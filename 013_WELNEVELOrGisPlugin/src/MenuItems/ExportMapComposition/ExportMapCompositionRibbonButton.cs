/*
 * Supplies the large "Export kompozice" ribbon button and registers it at index 6 inside
 * OthersRibbonTab/SettingsRibbonGroup/, with K as its key-tip access text.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.ExportMapComposition;

public class ExportMapCompositionRibbonButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // The image is loaded from the WELNEVEL.JalnoRio assembly, so that assembly must be
        // loadable for the icon to resolve.
        var button = new RadRibbonButton()
        {
            Text = "Export kompozice",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.JalnoRio;component/Images/Export_File_32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "K");
        return button;
    }

    /// <summary>
    /// The path names the tab and then the group and ends in a slash, the same form the incident
    /// buttons use.
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = "OthersRibbonTab/SettingsRibbonGroup/",
            Index = 6,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }
}

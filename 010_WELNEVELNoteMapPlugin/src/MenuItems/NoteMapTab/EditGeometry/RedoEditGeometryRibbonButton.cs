/*
 * Defines a large ribbon button with forth icons and access key D, placed at Index 2 of the
 * EditedEnabledGeometryRibbonGroup path, between the Index 1 undo button and the Index 3 entries.
 * No click handler is attached here.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditGeometry;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class RedoEditGeometryRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/EditedEnabledGeometryRibbonGroup", Index = 2, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The relative pack URIs name component resources of this assembly, so the PNG files are
        // looked up inside it.
        var command = new RadRibbonButton
        {
            Text = "Vpřed",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/forth32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/forth16.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        ScreenTip.SetTitle(command, "Vpřed");
        ScreenTip.SetDescription(command, "");
        KeyTipService.SetAccessText(command, "D");

        return command;
    }
}

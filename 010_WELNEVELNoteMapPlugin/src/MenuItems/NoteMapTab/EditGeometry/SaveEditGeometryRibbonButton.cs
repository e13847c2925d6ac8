/*
 * Defines a large confirm button with save icons, a screen tip about saving changes and ending the
 * edit, and access key P. It is registered under EditedEnabledGeometryRibbonGroup with Index 3,
 * the same index CancelEditGeometryRibbonButton uses. Nothing here reacts to a click.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditGeometry;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class SaveEditGeometryRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/EditedEnabledGeometryRibbonGroup", Index = 3, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // SaveNoteToConfRibbonButton loads the same save16 and save32 images, but each button
        // still creates its own BitmapImage objects.
        var command = new RadRibbonButton
        {
            Text = "Potvrdit",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/save32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/save16.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        ScreenTip.SetTitle(command, "Uložit změny");
        ScreenTip.SetDescription(command, "Potvrdí uloží změny a ukončit editaci prvku");
        KeyTipService.SetAccessText(command, "P");

        return command;
    }
}

/*
 * Defines a large button for saving the drawn graphics to the configuration, registered under
 * ExportImportRibbonGroup with Index 2, the same index as ImportNoteRibbonButton. It loads save
 * icons in two sizes, sets a screen tip and attaches no behavior.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.ExportImport;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class SaveNoteToConfRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/ExportImportRibbonGroup", Index = 2, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var command = new RadRibbonButton
        {
            Text = "Uložit do konfigurace",
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/save16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/save32.png", UriKind.Relative)),
            Size = ButtonSize.Large,
        };

        ScreenTip.SetTitle(command, "Uložit do konfigurace");
        ScreenTip.SetDescription(command, "Uloží grafiku do konfigurace");
        // This access text has two characters, UK, while every other button shown uses a single
        // letter.
        KeyTipService.SetAccessText(command, "UK");

        return command;
    }
}

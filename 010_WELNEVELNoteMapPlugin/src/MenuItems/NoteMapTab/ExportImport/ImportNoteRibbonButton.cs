/*
 * Defines the large import button of ExportImportRibbonGroup at Index 2, with the same import.png
 * for both image sizes, a screen tip about importing drawn graphics from a file, and access key I.
 * Only the control and its placement are produced.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.ExportImport;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class ImportNoteRibbonButton : MenuControl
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
        // SmallImage and LargeImage each get their own BitmapImage even though both use the same
        // URI.
        var command = new RadRibbonButton
        {
            Text = "Importovat",
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/import.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/import.png", UriKind.Relative)),
            Size = ButtonSize.Large,
        };

        ScreenTip.SetTitle(command, "Importovat");
        ScreenTip.SetDescription(command, "Importuje nakreslené grafiky do mapy ze souboru");
        KeyTipService.SetAccessText(command, "I");

        return command;
    }
}

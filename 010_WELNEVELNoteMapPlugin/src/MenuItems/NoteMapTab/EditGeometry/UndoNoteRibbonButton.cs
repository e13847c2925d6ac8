/*
 * Defines a large RadRibbonButton with back32 and back16 icons, a screen tip and access key Z. It
 * is placed at Index 1 under EditedEnabledGeometryRibbonGroup, the lowest index among the four
 * buttons shown for that path.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditGeometry;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class UndoNoteRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/EditedEnabledGeometryRibbonGroup", Index = 1, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // With Size set to Large the ribbon shows the 32-pixel LargeImage; SmallImage serves the
        // smaller button sizes.
        var command = new RadRibbonButton
        {
            Text = "Zpět",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/back32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/back16.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        ScreenTip.SetTitle(command, "Zpět");
        ScreenTip.SetDescription(command, "Vrátí poslední změny");
        KeyTipService.SetAccessText(command, "Z");

        return command;
    }
}

/*
 * Defines a large button for removing the selected graphic, registered under EditToolsRibbonGroup
 * at Index 3, one slot before ClearNoteRibbonButton. It loads deleteSelect icons in two sizes,
 * sets a screen tip and access key O, and attaches no behavior.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditTools;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class RemoveNoteRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/EditToolsRibbonGroup", Index = 3, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var command = new RadRibbonButton
        {
            Text = "Odstranit",
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/deleteSelect16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/deleteSelect32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        // The title and description both refer to a single selected element, unlike the clear-all
        // button.
        ScreenTip.SetTitle(command, "Odstranit vybraný prvek");
        ScreenTip.SetDescription(command, "Odstraní vybraný grafický prvek");
        KeyTipService.SetAccessText(command, "O");

        return command;
    }
}

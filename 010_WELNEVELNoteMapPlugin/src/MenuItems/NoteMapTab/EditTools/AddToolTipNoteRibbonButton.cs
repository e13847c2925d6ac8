/*
 * Defines a large ribbon button under EditToolsRibbonGroup at Index 1 whose screen tip describes
 * adding a tooltip to a graphic element in the map. It supplies only the control and its
 * registration record, and no click handler is attached here.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditTools;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class AddToolTipNoteRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/EditToolsRibbonGroup", Index = 1, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var command = new RadRibbonButton
        {
            Text = "Přidat tooltip",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/note32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/note16.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        // Access key P is also set on SaveEditGeometryRibbonButton, which registers under a
        // different group path.
        ScreenTip.SetTitle(command, "Přidat tooltip");
        ScreenTip.SetDescription(command, "Přidá tooltip grafickému prvku v mapě");
        KeyTipService.SetAccessText(command, "P");

        return command;
    }
}

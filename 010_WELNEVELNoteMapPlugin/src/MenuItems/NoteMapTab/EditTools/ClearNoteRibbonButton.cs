/*
 * Defines the remove-all button of EditToolsRibbonGroup at Index 4, after RemoveNoteRibbonButton
 * at Index 3; its screen tip says it deletes all drawn graphics. The button carries only text, two
 * delete icons, the tip and access key S.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditTools;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class ClearNoteRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/EditToolsRibbonGroup", Index = 4, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // SmallImage is set before LargeImage here, which makes no difference, because object
        // initializer order does not change the result.
        var command = new RadRibbonButton
        {
            Text = "Odstranit vše",
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/delete16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/delete32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        ScreenTip.SetTitle(command, "Odstranit vše");
        ScreenTip.SetDescription(command, "Odstraní veškerou nakreslenou grafiku");
        KeyTipService.SetAccessText(command, "S");

        return command;
    }
}

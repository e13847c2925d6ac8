/*
 * Defines a large ribbon button whose screen tip describes creating a buffer zone for the selected
 * element. It is registered under GraphicOperationRibbonGroup at Index 1, uses one buffer.png for
 * both sizes, sets access key B and attaches no click handler.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.GraphicOperation;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class BufferRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 is lower than the Index 5 that BufferOptionPanel uses under the same path.
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/GraphicOperationRibbonGroup", Index = 1, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var command = new RadRibbonButton
        {
            Text = "Vytvořit buffer",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/buffer.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/buffer.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        ScreenTip.SetTitle(command, "Vytvořit obálkovou zónu");
        ScreenTip.SetDescription(command, "Vytvoří obálkovou zónu (buffer) pro vybraný prvek");
        KeyTipService.SetAccessText(command, "B");

        return command;
    }
}

/*
 * Defines a large ribbon button with 32- and 16-pixel cancel icons loaded from this assembly's
 * resources, a screen tip and access key U, registered under the EditedEnabledGeometryRibbonGroup
 * path at Index 3. Only the control and its placement are built here; no click handler is
 * attached.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditGeometry;

using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

internal class CancelEditGeometryRibbonButton : MenuControl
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
        // Each call builds a new button and two new BitmapImage instances from relative pack URIs.
        var command = new RadRibbonButton
        {
            Text = "Zrušit",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/cancel32.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/cancel16.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };

        ScreenTip.SetTitle(command, "Zrušení editace");
        ScreenTip.SetDescription(command, "Ukončí editaci bez uložení změn");
        KeyTipService.SetAccessText(command, "U");

        return command;
    }
}

/*
 * Builds a large drop-down ribbon button whose content is a RadContextMenu with two export
 * entries. GetRegistrationControl creates the button and both menu items, stores the items in the
 * public properties and attaches the menu as DropDownContent. GetRegistration places it at Index 1
 * under ExportImportRibbonGroup.
 */
namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.ExportImport;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using KeyTipService = Telerik.Windows.Controls.RibbonView.KeyTipService;

internal class ExportNoteDropDownButton : MenuControl
{
    /// <summary>
    /// Both stay null until GetRegistrationControl runs, so anything subscribing to these items
    /// must do so afterwards, on the instances from the latest call.
    /// </summary>
    public RadMenuItem ExportToFlexFormat { get; set; }
    public RadMenuItem ExportToWelnevelFormat { get; set; }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $"NoteMapRibbonTab/ExportImportRibbonGroup", Index = 1, MenuType = MenuControlType.RadRibbonButton
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonDropDownButton
        {
            Text = "Exportovat",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/export.png", UriKind.Relative)),
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/export.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        ScreenTip.SetTitle(button, "Exportovat");
        ScreenTip.SetDescription(button, "Exportuje nakreslené grafiky v mapě do souboru");
        KeyTipService.SetAccessText(button, "X");

        this.ExportToWelnevelFormat = new RadMenuItem
        {
            Header = "Do formátu welnevel",
            ToolTip = "Exportuje nakreslené grafiky v mapě do souboru",
            Icon = new Image
            {
                Source = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/t-file-symbol.png", UriKind.Relative)), Stretch = System.Windows.Media.Stretch.None
            }
        };

        // This item is created disabled, so it shows in the menu but cannot be chosen until
        // something sets IsEnabled to true.
        this.ExportToFlexFormat = new RadMenuItem
        {
            Header = "Do formátu flex",
            ToolTip = "Exportuje nakreslené grafiky v mapě do souboru",
            Icon = new Image
            {
                Source = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/f-file-symbol.png", UriKind.Relative)), Stretch = System.Windows.Media.Stretch.None
            },
            IsEnabled = false
        };

        // The order in which items are added is the menu order: welnevel first, flex second.
        var contextMenu = new RadContextMenu();
        contextMenu.Items.Add(this.ExportToWelnevelFormat);
        contextMenu.Items.Add(this.ExportToFlexFormat);
        // Assigning DropDownContent makes the context menu open from the button's drop-down arrow.
        button.DropDownContent = contextMenu;

        return button;
    }
}

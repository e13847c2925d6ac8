/*
 * Builds a ribbon drop-down for map export that opens a context menu with three items: image, PDF
 * and clipboard. GetRegistrationControl creates the button and the items and stores the items in
 * public properties so other code can reach them, for example to attach handlers. GetRegistration
 * places the drop-down in the settings group of the other tab. The properties stay null until
 * GetRegistrationControl has run, and each further call replaces them with new instances.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems.ExportMap;

public class ExportMapDropDownRibbonButton : MenuControl
{
    /// <summary>
    /// Set by GetRegistrationControl; stays null until that method has run.
    /// </summary>
    public RadMenuItem ExportToImage { get; set; }

    public RadMenuItem ExportToPdf { get; set; }

    public RadMenuItem ExportToClipboard { get; set; }

    public override System.Windows.FrameworkElement GetRegistrationControl()
    {
        // Drop-down button.
        RadRibbonDropDownButton radRibbonDropDownButton = new RadRibbonDropDownButton()
        {
            Name = GetType().Name,
            Text = Resources.ExportMapDropDownRibbonButton_Text,
            SmallImage = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/Export_File_16.png", System.UriKind.Relative)),
            LargeImage = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/Export_File_32.png", System.UriKind.Relative)),
            Size = ButtonSize.Large,
        };

        // The result of this chain is discarded; the calls matter only for the screen tip and key
        // tip "E" they set on the drop-down button.
        radRibbonDropDownButton.SetScreenTip(
            Resources.ExportMapDropDownRibbonButton_ScreenTip_Title,
            Resources.ExportMapDropDownRibbonButton_ScreenTip_Description
        ).SetKeyTip("E");

        // Export to image menu item.
        ExportToImage = new RadMenuItem
        {
            Header = Resources.ExportMapDropDownRibbonButton_ExportToImage_Header,
            ToolTip = Resources.ExportMapDropDownRibbonButton_ExportToImage_ToolTip,
            Icon = new Image()
            {
                Source = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/Png_file_format_symbol_16.png", System.UriKind.Relative)),
                Stretch = Stretch.None
            }
        };

        // Key tips O, P and S tell the three menu items apart once the drop-down is open.
        ExportToImage.SetKeyTip("O");

        // Export to pdf menu item.
        ExportToPdf = new RadMenuItem
        {
            Header = Resources.ExportMapDropDownRibbonButton_ExportToPdf_Header,
            ToolTip = Resources.ExportMapDropDownRibbonButton_ExportToPdf_ToolTip,
            Icon = new Image()
            {
                Source = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/Pdf_file_format_symbol_16.png", System.UriKind.Relative)),
                Stretch = Stretch.None
            }
        };

        ExportToPdf.SetKeyTip("P");

        // Export to clipboard menu item.
        ExportToClipboard = new RadMenuItem
        {
            Header = Resources.ExportMapDropDownRibbonButton_ExportToClipBoard_Header,
            ToolTip = Resources.ExportMapDropDownRibbonButton_ExportToClipBoard_ToolTip,
            Icon = new Image()
            {
                Source = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/Blank_File_16.png", System.UriKind.Relative)),
                Stretch = Stretch.None
            }
        };

        ExportToClipboard.SetKeyTip("S");


        // Context menu.
        RadContextMenu contextMenu = new ();
        // The order of these Add calls sets the menu order: image, then PDF, then clipboard.
        contextMenu.Items.Add(ExportToImage);
        contextMenu.Items.Add(ExportToPdf);
        contextMenu.Items.Add(ExportToClipboard);
        // The context menu serves as the drop-down's content, so it opens from the button instead
        // of on right-click.
        radRibbonDropDownButton.DropDownContent = contextMenu;

        // Return drop down button.
        return radRibbonDropDownButton;
    }

    /// <summary>
    /// Index 6 is the position within "OthersRibbonTab/SettingsRibbonGroup/".
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $@"{nameof(OthersRibbonTab)}/SettingsRibbonGroup/",
            Index = 6,
            MenuType = MenuControlType.Button
        };
    }
}

/*
 * Builds a ribbon drop-down for measuring tools whose context menu offers line, circle and area
 * measurement. GetRegistrationControl creates the button and the three items and stores the items
 * in properties with private setters, so other code can read them, for example to attach handlers,
 * but not replace them. The properties are null until that method runs, and each call creates
 * fresh instances. The button starts collapsed, and GetRegistration places it at index 5 in the
 * home tab's map group.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems.MeasureTools;

public class MeasureDropDownButton : MenuControl
{
    /// <summary>
    /// Assigned only by GetRegistrationControl; stays null until then.
    /// </summary>
    public RadMenuItem LineMeasureToolMit { get; private set; }

    public RadMenuItem CircleMeasureToolMit { get; private set; }

    public RadMenuItem AreaMeasureToolMit { get; private set; }

    public override System.Windows.FrameworkElement GetRegistrationControl()
    {
        // Drop-down button.
        RadRibbonDropDownButton radRibbonDropDownButton = new ()
        {
            Name = GetType().Name,
            Text = Resources.MeasureDropDownButton_Text,
            SmallImage = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/rullerLine16.png", System.UriKind.Relative)),
            LargeImage = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/rullerLine32.png", System.UriKind.Relative)),
            Size = ButtonSize.Large,            
        };

        // The drop-down starts collapsed, so it takes no ribbon space and cannot be used until its
        // Visibility is changed elsewhere.
        radRibbonDropDownButton.Visibility = Visibility.Collapsed;

        // The chained result is discarded; these calls matter only for the screen tip and key tip
        // "M" they set on the button.
        radRibbonDropDownButton.SetScreenTip(
            Resources.MeasureDropDownButton_ScreenTip_Title,
            Resources.MeasureDropDownButton_ScreenTip_Description
        ).SetKeyTip("M");

        // Line Measure Tool menu item.
        LineMeasureToolMit = new RadMenuItem
        {
            Header = Resources.MeasureDropDownButton_LineMeasureToolMit_Header,
            ToolTip = Resources.MeasureDropDownButton_LineMeasureToolMit_ToolTip,
            Icon = new Image()
            {
                Source = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/rullerLine16.png", System.UriKind.Relative)),
                Stretch = Stretch.None
            }
        };

        // Key tips V, P and L select the line, circle and area items once the menu is open.
        LineMeasureToolMit.SetKeyTip("V");

        // Circle Measure Tool menu item.
        CircleMeasureToolMit = new RadMenuItem
        {
            Header = Resources.MeasureDropDownButton_CircleMeasureToolMit_Header,
            ToolTip = Resources.MeasureDropDownButton_CircleMeasureToolMit_ToolTip,
            Icon = new Image()
            {
                Source = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/rullerRadius16.png", System.UriKind.Relative)),
                Stretch = Stretch.None
            }
        };

        CircleMeasureToolMit.SetKeyTip("P");

        // Area Measure Tool menu item.
        AreaMeasureToolMit = new RadMenuItem
        {
            Header = Resources.MeasureDropDownButton_AreaMeasureToolMit_Header,
            ToolTip = Resources.MeasureDropDownButton_AreaMeasureToolMit_ToolTip,
            Icon = new Image()
            {
                Source = new BitmapImage(new System.Uri("/WELNEVEL.JalnoRio;component/Images/rullerArea16.png", System.UriKind.Relative)),
                Stretch = Stretch.None
            }
        };

        AreaMeasureToolMit.SetKeyTip("L");

        // Context menu.
        RadContextMenu contextMenu = new ();
        // The order of these Add calls sets the menu order: line, circle, then area.
        contextMenu.Items.Add(LineMeasureToolMit);
        contextMenu.Items.Add(CircleMeasureToolMit);
        contextMenu.Items.Add(AreaMeasureToolMit);
        // Setting the menu as DropDownContent makes it open from the button instead of on
        // right-click.
        radRibbonDropDownButton.DropDownContent = contextMenu;

        // Return drop down button.
        return radRibbonDropDownButton;
    }

    /// <summary>
    /// Index 5 places the drop-down after Refresh (0) and FastSwitchMap (3) in
    /// "HomeRibbonTab/MapRibbonGroup/".
    /// </summary>
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = $@"{nameof(HomeRibbonTab)}/MapRibbonGroup/",
            Index = 5,
            MenuType = MenuControlType.Button
        };
    }
}

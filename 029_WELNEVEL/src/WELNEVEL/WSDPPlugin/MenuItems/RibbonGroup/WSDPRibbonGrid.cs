/*
 * Builds the content of the WSDP ribbon group: two large toggle buttons, for building and for
 * parcel information, set side by side in a horizontal StackPanel inside a RadBusyIndicator with a
 * loading caption. GetRegistrationControl creates the buttons and stores them in the two public
 * properties. GetRegistration places the whole control under HomeRibbonTab/WSDPRibbonGroup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.WSDPPlugin.MenuItems.RibbonGroup
{
    public class WSDPRibbonGrid : MenuControl
    {
        public override FrameworkElement GetRegistrationControl()
        {
            // Each call creates new buttons and replaces the references held by InfoBuildingButton
            // and InfoParcelButton.
            InfoBuildingButton = new RadRibbonToggleButton
            {
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
                Text = "Informace o budově",
                LargeImage = new BitmapImage(new System.Uri("/WELNEVEL.WSDPPlugin;component/Images/building.png", System.UriKind.Relative))
            };

            InfoParcelButton = new RadRibbonToggleButton
            {
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
                Text = "Informace o parcele",
                LargeImage = new BitmapImage(new System.Uri("/WELNEVEL.WSDPPlugin;component/Images/parc.png", System.UriKind.Relative))
            };

            RadBusyIndicator rbi = new RadBusyIndicator();
            rbi.BusyContent = "Načítám...";

            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;

            panel.Children.Add(InfoBuildingButton);
            panel.Children.Add(InfoParcelButton);

            // The busy indicator wraps the whole panel, so both buttons sit inside it as one unit.
            rbi.Content = panel;

            return rbi;
        }

        /// <summary>
        /// Both button properties stay null until GetRegistrationControl has run.
        /// </summary>
        public RadRibbonToggleButton InfoBuildingButton { get; private set; }

        public RadRibbonToggleButton InfoParcelButton { get; private set; }

        public override MenuControlRegistration GetRegistration()
        {
            // The last path segment matches the Name that WSDPRibbonGroup gives its
            // RadRibbonGroup, which comes from that class's type name.
            return new MenuControlRegistration
            {
                Index = 0,
                MenuType = MenuControlType.RibbonTabControl,
                Path = "HomeRibbonTab/WSDPRibbonGroup"
            };
        }
    }
}

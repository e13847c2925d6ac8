/*
 * Builds the ribbon drop-down button that offers the measurement tools and a clear item, and tells
 * the menu host where to place it. GetRegistrationControl creates the button with a context menu
 * holding four items and keeps each item in a public property; the items get no commands here, so
 * another component must attach them after the control has been built. GetRegistration places the
 * button under the measurement group on the home ribbon tab.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeasureToolsPlugin.Buttons
{
    public class MeasureDropDownButton : MenuControl
    {
        /// <summary>
        /// Each of these four stays null until GetRegistrationControl has run, so any code that
        /// sets their Command must run after it.
        /// </summary>
        public RadMenuItem AreaMeasureTool { get; set; }
        public RadMenuItem CircleMeasureTool { get; set; }
        public RadMenuItem ClearMeasureTool { get; set; }
        public RadMenuItem LineMeasureTool { get; set; }
        /// <summary>
        /// Every call creates a fresh button and fresh items and overwrites the four properties, so
        /// commands attached earlier to older items do not carry over.
        /// </summary>
        public override FrameworkElement GetRegistrationControl()
        {
            // Relative pack-style URIs that point into this assembly's Images folder; the 16-pixel
            // picture is the small image and the 32-pixel one is the large image.
            BitmapImage smallSource = new BitmapImage(new Uri("/WELNEVEL.MeasureToolsPlugin;component/Images/rullerLine16.png", UriKind.Relative));
            BitmapImage bigSource = new BitmapImage(new Uri("/WELNEVEL.MeasureToolsPlugin;component/Images/rullerLine32.png", UriKind.Relative));
            // Name is the class name, "MeasureDropDownButton".
            var control = new RadRibbonDropDownButton()
            {
                Name = GetType().Name,
                Text = "Měření",
                SmallImage = smallSource,
                LargeImage = bigSource,
                Size = ButtonSize.Large
            };
            var lineMeasureTool = new RadMenuItem
            {
                Header = "Vzdálenost",
                ToolTip = "Měření vzdálenosti",
                Icon = new System.Windows.Controls.Image() { Source = new BitmapImage(new Uri("/WELNEVEL.MeasureToolsPlugin;component/Images/rullerLine16.png", UriKind.Relative)), Stretch = Stretch.None }
            };
            LineMeasureTool = lineMeasureTool;
            var circleMeasureTool = new RadMenuItem
            {
                Header = "Poloměr",
                ToolTip = "Měření poloměru",
                Icon = new System.Windows.Controls.Image() { Source = new BitmapImage(new Uri("/WELNEVEL.MeasureToolsPlugin;component/Images/rullerRadius16.png", UriKind.Relative)), Stretch = Stretch.None }
            };
            CircleMeasureTool = circleMeasureTool;
            var areaMeasureTool = new RadMenuItem
            {
                Header = "Plocha",
                ToolTip = "Měření plochy",
                Icon = new System.Windows.Controls.Image() { Source = new BitmapImage(new Uri("/WELNEVEL.MeasureToolsPlugin;component/Images/rullerArea16.png", UriKind.Relative)), Stretch = Stretch.None }
            };
            AreaMeasureTool = areaMeasureTool;

            // The clear item is the only one without an icon.
            var clearMeasureTool = new RadMenuItem
            {
                Header = "Smazat",
                ToolTip = "Smazat měření"
            };
            ClearMeasureTool = clearMeasureTool;
            // The order in which items are added is the order shown in the menu: line, radius,
            // area, then clear.
            RadContextMenu contextMenu = new RadContextMenu();
            contextMenu.Items.Add(LineMeasureTool);
            contextMenu.Items.Add(CircleMeasureTool);
            contextMenu.Items.Add(AreaMeasureTool);
            contextMenu.Items.Add(ClearMeasureTool);
            control.DropDownContent = contextMenu;
            return control;
        }

        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/MeasureRibbonGroup/",
                Index = 5,
                MenuType = MenuControlType.BUTTON,

            };
        }
    }
}

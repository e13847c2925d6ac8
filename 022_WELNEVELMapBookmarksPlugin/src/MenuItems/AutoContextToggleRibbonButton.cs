/*
 * Supplies a large Telerik ribbon toggle button labelled for automatic context, and tells the host
 * where to place it. GetRegistrationControl builds the button with 32- and 16-pixel icons from the
 * plugin assembly's resources, a screen tip and the key tip "A". GetRegistration places it in the
 * map group of the home ribbon tab as a Stamp control. No click or check handler is attached in
 * this class.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using KeyTipService = Telerik.Windows.Controls.RibbonView.KeyTipService;

using WELNEVEL.GisCore.WindowComponents;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using System.Windows.Controls;

namespace WELNEVEL.MapBookmarksPlugin.MenuItems
{
    public class AutoContextToggleRibbonButton : MenuControl
    {
        public override FrameworkElement GetRegistrationControl()
        {
            var it = new RadRibbonToggleButton
            {
                Text = "Automatický kontext",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.MapBookmarksPlugin;component/Images/automatic32.png", UriKind.Relative)),
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.MapBookmarksPlugin;component/Images/automatic16.png", UriKind.Relative)),
                Size = ButtonSize.Large,

            };
            ScreenTip.SetTitle(it, "Automatický kontext");
            ScreenTip.SetDescription(it, "Automatický kontext podle vybrané události");
            KeyTipService.SetAccessText(it, "A");
            return it;
        }

        public override MenuControlRegistration GetRegistration()
        {
            // The bookmark and context drop-downs both register on this same path at index 4,
            // while this toggle takes index 3.
            return new MenuControlRegistration
            {
                Path = "HomeRibbonTab/MapRibbonGroup/",
                Index = 3,
                MenuType = GisCore.WindowComponents.MenuControlType.Stamp
            };
        }
    }
}

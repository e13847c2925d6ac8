/*
 * Builds the contexts drop-down that the host places in the map group of the home ribbon tab, and
 * hands out its inner controls through properties for other code to fill and wire. These controls
 * exist only after GetRegistrationControl runs. Each call builds fresh instances and overwrites
 * the properties. The popup shows a search row with a minimise toggle, the gallery, then the
 * new-context and remove-all items. This class adds neither gallery items nor event handlers.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using KeyTipService = Telerik.Windows.Controls.RibbonView.KeyTipService;

using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MapBookmarksPlugin.Utils;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

namespace WELNEVEL.MapBookmarksPlugin.MenuItems
{
    public class ContextRibbonDropDownButton : MenuControl
    {
        #region Privates

        #endregion

        #region Properties

        public RadRibbonGallery RibbonGallery { get; private set; }
        public RadMenuItem CreateContextMenuItem { get; private set; }

        /// <summary>
        /// Despite its name, this property holds the item whose header removes all contexts.
        /// </summary>
        public RadMenuItem RemoveAllBookmarkMenuItem { get; private set; }

        public RadMenuItem RemoveAllInvalidDirectionsMenuItem { get; private set; }

        public RadMenuItem RemoveAllInvalidInfosMenuItem { get; set; }

        public RadMenuItem RemoveAllInvalidSpatialInfosMenuItem { get; set; }

        public RadWatermarkTextBox SearchContextTextBox { get; set; }

        public RadToggleButton MinimalizeStyleToogleButton { get; set; }


        #endregion


        #region Methods

        /// <summary>
        /// Registers with the same path, index 4 and Stamp type as BookmarkRibbonDropDownButton.
        /// </summary>
        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/MapRibbonGroup/",
                Index = 4,
                MenuType = MenuControlType.Stamp
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            #region Pravý panel - galerie
            // KeepOpen means a click inside the popup, such as in the search box, does not close
            // it.
            var it = new RadRibbonDropDownButton
            {
                Text = "Kontext",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.MapBookmarksPlugin;component/Images/kontext32.png", UriKind.Relative)),
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.MapBookmarksPlugin;component/Images/bookmark16.png", UriKind.Relative)),
                Size = ButtonSize.Large,
                KeepOpen = true

            };
            // Key tip "K", where the bookmarks button uses "Z" and the auto-context toggle uses
            // "A".
            KeyTipService.SetAccessText(it, "K");
            // Sizes match the bookmarks gallery: five 100-pixel items per 500-pixel row, and ten
            // per row in the 1000×500 popup view.
            RibbonGallery = new OptionsGallery()
            {
                MinHeight = 100,
                ViewportWidth = 500,
                ItemWidth = 100,
                ItemHeight = 100,
                MaxHeight = 500,
                PopupViewportWidth = 1000,
                PopupViewportHeight = 500
            };
            
            #endregion

            // Each menu item gets its own key tip; the three removers for invalid entries below
            // are built the same way.
            CreateContextMenuItem = new RadMenuItem()
            {
                Header = "Nový kontext"
            };
            KeyTipService.SetAccessText(CreateContextMenuItem, "N");

            RemoveAllBookmarkMenuItem = new RadMenuItem()
            {
                Header = "Odstranit všechny kontexty"
            };
            KeyTipService.SetAccessText(RemoveAllBookmarkMenuItem, "O");

            RemoveAllInvalidDirectionsMenuItem = new RadMenuItem()
            {
                Header = "Odstranit všechny neplatné směry"
            };
            KeyTipService.SetAccessText(RemoveAllInvalidDirectionsMenuItem, "OS");

            RemoveAllInvalidInfosMenuItem = new RadMenuItem()
            {
                Header = "Odstranit všechny neplatné info"
            };
            KeyTipService.SetAccessText(RemoveAllInvalidInfosMenuItem, "OI");

            RemoveAllInvalidSpatialInfosMenuItem = new RadMenuItem()
            {
                Header = "Odstranit všechna neplatná reverzní geokódování"
            };
            KeyTipService.SetAccessText(RemoveAllInvalidSpatialInfosMenuItem, "OR");

            // The watermark text shows only while the box is empty; nothing in this class reads
            // the box's text.
            SearchContextTextBox = new RadWatermarkTextBox()
            {
                WatermarkContent = "Zadejte název hledaného kontextu"
            };
            
            // Its checked state is not bound or handled here; callers reach it through
            // MinimalizeStyleToogleButton.
            MinimalizeStyleToogleButton = new RadToggleButton()
            {
                Content = new Image()
                {
                    Source = new BitmapImage(new Uri("/WELNEVEL.MapBookmarksPlugin;component/Images/minimize16.png", UriKind.Relative)),
                    Width = 15,
                    Height = 15
                },
                ToolTip = "Zobrazit menší kontexty"
            };
            KeyTipService.SetAccessText(MinimalizeStyleToogleButton, "Z");

            // With LastChildFill, the search box, as the last child, fills whatever width the
            // right-docked toggle leaves.
            var searchPanel = new DockPanel()
            {
                LastChildFill = true
            };
            searchPanel.Children.Add(MinimalizeStyleToogleButton);
            searchPanel.Children.Add(SearchContextTextBox);
            DockPanel.SetDock(MinimalizeStyleToogleButton, Dock.Right);
            
            // The StackPanel's child order fixes the popup layout from top to bottom.
            var dp = new StackPanel()
            {

            };
            dp.Children.Add(searchPanel);
            dp.Children.Add(RibbonGallery);
            dp.Children.Add(CreateContextMenuItem);
            dp.Children.Add(RemoveAllBookmarkMenuItem);
            it.DropDownContent = dp;
            #region Tooltip

            // The screen tip belongs to the ribbon button itself, not to the popup contents.
            ScreenTip.SetTitle(it, "Kontexty mapových vrstev");
            ScreenTip.SetDescription(it, "Výběr kontextu mapových vrstev nebo vytvoření nového. Kontext umožňuje snadno změnit obsah mapy.");

            #endregion

            return it;
        }

        #endregion

    }
}

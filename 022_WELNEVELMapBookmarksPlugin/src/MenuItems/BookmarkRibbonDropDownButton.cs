/*
 * Builds the bookmarks drop-down for the map group of the home ribbon tab and exposes its inner
 * controls as properties, so other code can fill the gallery and attach handlers.
 * GetRegistrationControl creates every one of those controls. They are null until it runs, and a
 * second call replaces them with new instances. Its popup stacks a search row, the gallery, and
 * the new-bookmark and remove-all items. No handlers or gallery items are attached in this class.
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
using Esri.ArcGISRuntime;

namespace WELNEVEL.MapBookmarksPlugin.MenuItems
{
    public class BookmarkRibbonDropDownButton : MenuControl
    {
        #region Privates

        #endregion

        #region Properties

        /// <summary>
        /// An OptionsGallery that GetRegistrationControl creates empty; the private setter means
        /// only this class can replace it.
        /// </summary>
        public RadRibbonGallery RibbonGallery { get; private set; }
        public RadMenuItem CreateBookmarkMenuItem { get; private set; }

        public RadMenuItem RemoveAllBookmarkMenuItem { get; private set; }

        public RadMenuItem RemoveAllInvalidDirectionsMenuItem { get; private set; }

        public RadMenuItem RemoveAllInvalidInfosMenuItem { get; set; }

        public RadMenuItem RemoveAllInvalidSpatialInfosMenuItem { get; set; }

        public RadWatermarkTextBox SearchBookmarkTextBox { get; set; }

        public RadToggleButton MinimalizeStyleToogleButton { get; set; }

        #endregion



        #region Methods

        /// <summary>
        /// Same path, index 4 and Stamp type as ContextRibbonDropDownButton, while the auto-context
        /// toggle takes index 3.
        /// </summary>
        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/MapRibbonGroup/",
                Index = 4,
                MenuType = GisCore.WindowComponents.MenuControlType.Stamp
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            #region Pravý panel - galerie
            // KeepOpen stops clicks inside the popup from closing it, so the search box, the
            // toggle and the gallery stay usable.
            var it = new RadRibbonDropDownButton
            {
                Text = "Záložky",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.MapBookmarksPlugin;component/Images/bookmark32.png", UriKind.Relative)),
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.MapBookmarksPlugin;component/Images/bookmark16.png", UriKind.Relative)),
                Size = ButtonSize.Large,
                KeepOpen = true

            };
            KeyTipService.SetAccessText(it, "Z");
            // With 100×100 items the 500-wide viewport fits five items per row, and the expanded
            // 1000×500 popup view fits ten per row over five rows.
            RibbonGallery = new OptionsGallery()
            {
                MinHeight = 100,
                ViewportWidth = 500,
                ItemWidth = 100,
                ItemHeight = 100,
                MaxHeight = 500,
                PopupViewportWidth = 1000 ,
                PopupViewportHeight = 500
                
            };
            
            #endregion

            // The menu items sit directly in a StackPanel rather than in a menu, so they show as
            // plain rows under the gallery.
            CreateBookmarkMenuItem = new RadMenuItem()
            {
                Header = "Nová záložka"
            };
            KeyTipService.SetAccessText(CreateBookmarkMenuItem, "N");

            RemoveAllBookmarkMenuItem = new RadMenuItem()
            {
                Header = "Odstranit všechny záložky"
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

            // No text-change handler is attached to the search box in this class.
            SearchBookmarkTextBox = new RadWatermarkTextBox()
            {
                WatermarkContent = "Zadejte název hledané záložky"
            };

            // The 16-pixel icon is drawn at 15×15. The checked state is exposed only through this
            // property.
            MinimalizeStyleToogleButton = new RadToggleButton()
            {
                Content = new Image()
                {
                    Source = new BitmapImage(new Uri("/WELNEVEL.MapBookmarksPlugin;component/Images/minimize16.png", UriKind.Relative)),
                    Width = 15,
                    Height = 15
                },
                ToolTip = "Zobrazit menší záložky"
            };
            KeyTipService.SetAccessText(MinimalizeStyleToogleButton, "Z");

            // LastChildFill lets the text box, which is added last, take all the width the
            // right-docked toggle leaves, even though the toggle is added first.
            var searchPanel = new DockPanel()
            {
                LastChildFill = true
            };
            searchPanel.Children.Add(MinimalizeStyleToogleButton);
            searchPanel.Children.Add(SearchBookmarkTextBox);
            // Dock is an attached property read at layout time, so setting it after the child is
            // added still takes effect.
            DockPanel.SetDock(MinimalizeStyleToogleButton, Dock.Right);

            // Children render top to bottom in insertion order: search row, gallery, new bookmark,
            // remove all.
            var dp = new StackPanel()
            {

            };
            dp.Children.Add(searchPanel);
            dp.Children.Add(RibbonGallery);
            dp.Children.Add(CreateBookmarkMenuItem);
            dp.Children.Add(RemoveAllBookmarkMenuItem);
            it.DropDownContent = dp;
            #region Tooltip

            ScreenTip.SetTitle(it, "Mapové záložky");
            ScreenTip.SetDescription(it, "Výběr záložky nebo založení nové. Záložka umožňuje uložit a snadno obnovit rozsah území zobrazeného v mapě.");

            #endregion

            return it;
        }

        #endregion

    }
}

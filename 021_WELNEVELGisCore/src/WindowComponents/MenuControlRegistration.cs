/*
 * Places a menu control by a path string, an index and a MenuControlType. The enum has nine
 * distinct values, from Ribbon at 0 to MapTopPanel at 8, and every later name is an alias for one
 * of them. A default struct therefore has a null Path, an Index of 0 and a MenuType of Ribbon.
 */
namespace WELNEVEL.GisCore.WindowComponents
{
    public struct MenuControlRegistration
    {
        public string Path;
        public int Index;
        public MenuControlType MenuType;
    }

    public enum MenuControlType
    {
        Ribbon,
        ApplicationMenu,
        MapContextMenu,
        ContextualGroup,
        MapLeftBorderedPanel,
        MapRightPanel,
        MapMinimalizeLeftBorderedPanel,
        MapCenterBottomPanel,
        MapTopPanel,

        // Names the plugins use for the same places.
        RibbonTabItem = Ribbon, RibbonTabGroup = Ribbon, RibbonGroup = Ribbon, RibbonControl = Ribbon,
        RibbonTabControl = Ribbon, RadRibbonButton = Ribbon, Button = Ribbon, BUTTON = Ribbon, Menu = Ribbon,
        Main = Ribbon, Control = Ribbon, Stamp = Ribbon, Predefined = Ribbon, WrapItems = Ribbon, Group = Ribbon,
        Build = Ribbon, ButtonNoSeparator = Ribbon,
        ApplicationButton = ApplicationMenu, WindowRibbonTabGroup = ApplicationMenu, IconButton = ApplicationMenu,
        Context = MapContextMenu, ContextMenu = MapContextMenu, MapVieviewContextMenu = MapContextMenu,
        /// <summary>
        /// Separator counts as a map context menu entry.
        /// </summary>
        Separator = MapContextMenu,
        MainContextualGroup = ContextualGroup, CONTEXTUAL_GROUP_MENU = ContextualGroup,
        LeftPanel = MapLeftBorderedPanel, SideMenu = MapLeftBorderedPanel, Expander = MapLeftBorderedPanel,
        ExpanderContent = MapLeftBorderedPanel, MainLeftExpander = MapLeftBorderedPanel,
        OverlayExpander = MapLeftBorderedPanel, SideVesionHistory = MapLeftBorderedPanel,
        /// <summary>
        /// StandAlone goes to the right panel, while its neighbours LayersTree and DynamicLayer go
        /// to the left bordered panel.
        /// </summary>
        StandAlone = MapRightPanel, LayersTree = MapLeftBorderedPanel, DynamicLayer = MapLeftBorderedPanel,
        MoreButton = MapLeftBorderedPanel, LayersComplexExpander = MapLeftBorderedPanel,
        /// <summary>
        /// LeftSideControl goes to Ribbon, not to the left panel.
        /// </summary>
        CheckButton = MapLeftBorderedPanel, LeftSideControl = Ribbon,
        MinimalizeLeftPanel = MapMinimalizeLeftBorderedPanel, ExplorerPanelContent = MapMinimalizeLeftBorderedPanel,
        RightPanel = MapRightPanel,
        TopPanel = MapTopPanel, Tool = MapTopPanel,
        BottomPanel = MapCenterBottomPanel
    }
}

namespace WELNEVEL.GisCore.WindowComponents
{
    /// <summary>
    /// Where a menu control is placed: its path, index and type of menu.
    /// </summary>
    public struct MenuControlRegistration
    {
        public string Path;
        public int Index;
        public MenuControlType MenuType;
    }

    /// <summary>
    /// Target areas of the ribbon, menus and map panels.
    /// </summary>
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
        MapTopPanel
    }
}

namespace WELNEVEL.OrGISPlugin.MenuItems;

/// <summary>
/// Ribbon tabs that the plugin's menu paths start with (the tab control's type name).
/// </summary>
public enum RibbonTabEnum
{
    HomeRibbonTab
}

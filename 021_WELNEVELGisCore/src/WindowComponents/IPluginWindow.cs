namespace WELNEVEL.GisCore.WindowComponents
{
    /// <summary>
    /// A window that a plugin docks into the main form; Name is its unique pane name.
    /// </summary>
    public interface IPluginWindow : IWindow, IWindowInfo
    {
    }
}

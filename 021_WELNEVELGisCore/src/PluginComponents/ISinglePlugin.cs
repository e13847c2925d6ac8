namespace WELNEVEL.GisCore.PluginComponents
{
    /// <summary>
    /// A plugin that the program creates once, initializes after the main form and disposes at the end.
    /// </summary>
    public interface ISinglePlugin : IPlugin, IPluginInfo
    {
    }
}

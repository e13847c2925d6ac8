/*
 * Holds a dependency's name and version; only code in this assembly can construct it.
 */
namespace WELNEVEL.GisCore.PluginComponents;

public class PluginDependence
{
    private readonly string name;

    private readonly string version;

    internal PluginDependence(string name, string version)
    {
        this.name = name;
        this.version = version;
    }
}

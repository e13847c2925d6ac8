/*
 * Describes a plugin by name, title, description, bitmap icon, version string and an array of
 * dependencies.
 */
using System.Drawing;

namespace WELNEVEL.GisCore.PluginComponents
{
    public interface IPluginInfo
    {
        string Name { get; }

        string Title { get; }

        string Description { get; }

        Bitmap Icon { get; }

        string Version { get; }

        PluginDependence[] Dependencies { get; }
    }
}

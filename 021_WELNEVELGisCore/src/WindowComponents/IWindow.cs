/*
 * Describes a dockable window by name, title, description and a WPF header template.
 */
using System.Windows;

namespace WELNEVEL.GisCore.WindowComponents
{
    public interface IWindow
    {
        string Title { get; }

        string Description { get; }

        DataTemplate HeaderDataTemplate { get; }

        string Name { get; }
    }
}

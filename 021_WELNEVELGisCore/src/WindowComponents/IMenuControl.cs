/*
 * Pairs a WPF element with its menu registration of path, index and type.
 */
using System.Windows;

namespace WELNEVEL.GisCore.WindowComponents
{
    public interface IMenuControl
    {
        MenuControlRegistration Registration { get; }
        FrameworkElement Control { get; }
    }
}

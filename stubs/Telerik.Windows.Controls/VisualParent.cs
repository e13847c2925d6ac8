// Stand-in for Telerik UI for WPF: the nearest visual ancestor of a type.
using System.Windows;

namespace Telerik.Windows.Controls;

public static class VisualParentExtensions
{
    public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject => element.ParentOfType<T>();
}

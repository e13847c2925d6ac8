// Stand-in for Telerik UI for WPF: combo boxes, toggle buttons, expanders, menu items and panels on the nearest WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telerik.Windows.Controls;

public class RadComboBox : ComboBox { }

public class RadComboBoxItem : ComboBoxItem { }

public class RadToggleButton : ToggleButton { }

public class RadRadioButton : RadioButton { }

public class RadExpander : Expander { }

public partial class RadMenuItem : MenuItem { }

public class RadOrderedWrapPanel : WrapPanel { }

public static class ParentOfTypeExtensions
{
    // The nearest visual ancestor of the given type, or null.
    public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
    {
        for (var parent = element == null ? null : VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            if (parent is T found)
                return found;
        return null;
    }
}

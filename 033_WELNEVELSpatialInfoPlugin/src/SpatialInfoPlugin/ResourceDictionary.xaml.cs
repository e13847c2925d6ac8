/*
 * Code-behind for a WPF resource dictionary, with an empty constructor that adds nothing to the
 * base.
 */
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Brushes = System.Windows.Media.Brushes;

namespace SpatialInfoPlugin;

public partial class ResourceDictionary : System.Windows.ResourceDictionary
{
    public ResourceDictionary()
    {
    }
}

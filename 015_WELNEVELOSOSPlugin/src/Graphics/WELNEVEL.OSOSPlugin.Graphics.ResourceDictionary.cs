using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.Graphics
{
    /// <summary>
    /// Interaction logic for ResourceDictionary.xaml
    /// </summary>
    public partial class ResourceDictionary : System.Windows.ResourceDictionary
    {
    }
}

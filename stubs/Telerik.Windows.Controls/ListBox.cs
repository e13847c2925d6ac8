// Stand-in for Telerik UI for WPF: the list box on the WPF ListBox.
using System.Windows.Controls;

namespace Telerik.Windows.Controls;

public class RadListBox : ListBox { }

/*
 * Code-behind for a WPF user control whose layout is loaded from its XAML markup.
 */
using System.Windows.Controls;

namespace WELNEVEL.ENOutagesPlugin.Graphics;

public partial class DetailToolTip : UserControl
{
    public DetailToolTip()
    {
        InitializeComponent();
    }
}

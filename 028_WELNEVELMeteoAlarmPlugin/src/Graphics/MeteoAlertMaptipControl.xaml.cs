/*
 * Code-behind for a WPF user control whose layout is defined in XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.MeteoAlarmPlugin.Graphics;
public partial class MeteoAlertMaptipControl : UserControl
{
    public MeteoAlertMaptipControl()
    {
        InitializeComponent();
    }
}

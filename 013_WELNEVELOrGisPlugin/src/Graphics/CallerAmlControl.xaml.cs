/*
 * Code-behind whose constructor only loads the control's XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.Graphics;

public partial class CallerAmlControl : UserControl
{
    public CallerAmlControl()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind whose constructor only builds the control from its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class AdminIncidentControl
{
    public AdminIncidentControl()
    {
        InitializeComponent();
    }
}

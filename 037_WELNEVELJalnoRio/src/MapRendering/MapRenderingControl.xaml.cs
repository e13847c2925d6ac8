/*
 * Code-behind for a WPF control whose constructor only calls InitializeComponent, so all its
 * content and layout come from the markup.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI.Controls;
using System.Windows;

namespace WELNEVEL.JalnoRio.MapRendering;

/// <summary>
/// Interaction logic for MapRenderingControl.xaml
/// </summary>
public partial class MapRenderingControl
{
    public MapRenderingControl()
    {
        InitializeComponent();
    }
}

/*
 * Print layout whose constructor only loads its XAML; ExportMapPlugin sets its title, image and
 * scale.
 */
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Geometry;
using System.Windows;
using Esri.ArcGISRuntime.UI.Controls;

namespace WELNEVEL.ExportMapPlugin;

public partial class PrintComposition1
{
    public PrintComposition1()
    {
        InitializeComponent();
    }
    
    
}

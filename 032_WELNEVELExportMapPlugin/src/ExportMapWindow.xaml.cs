/*
 * Window whose constructor loads its XAML and sets itself as its own data context.
 */
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.ExportMapPlugin;

public partial class ExportMapWindow
{
    public ExportMapWindow()
    {
        InitializeComponent();
        DataContext = this;
    }
    
}

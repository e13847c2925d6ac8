// Stand-in for the Esri ArcGIS Maps SDK: the WPF map view; nothing is drawn.
using System.Windows.Controls;

namespace Esri.ArcGISRuntime.UI.Controls;

public partial class MapView : GeoView
{
}

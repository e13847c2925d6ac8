// Stand-in for the Esri ArcGIS Maps SDK: the map; nothing is drawn.
namespace Esri.ArcGISRuntime.Mapping;

public partial class Map
{
}

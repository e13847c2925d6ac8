// Stand-in for the Esri ArcGIS Maps SDK: interactive geometry editing; nothing is edited.
namespace Esri.ArcGISRuntime.UI.Editing;

public partial class GeometryEditor
{
}

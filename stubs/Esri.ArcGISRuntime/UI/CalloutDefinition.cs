// Stand-in for the Esri ArcGIS Maps SDK: callout content; nothing is shown.
namespace Esri.ArcGISRuntime.UI;

public class CalloutDefinition
{
}

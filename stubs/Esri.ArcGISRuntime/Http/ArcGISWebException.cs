// Stand-in for the Esri ArcGIS Maps SDK: the error a server request fails with; nothing here asks a server, so it is never thrown.
namespace Esri.ArcGISRuntime.Http;

public class ArcGISWebException : Exception
{
}

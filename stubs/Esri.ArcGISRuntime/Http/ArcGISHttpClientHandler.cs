// Stand-in for the Esri ArcGIS Maps SDK: the runtime's HTTP handler; no request is sent, so HttpRequestBegin is never raised.
namespace Esri.ArcGISRuntime.Http;

public class ArcGISHttpClientHandler : HttpClientHandler
{
    public static event EventHandler<HttpRequestMessage> HttpRequestBegin;
}

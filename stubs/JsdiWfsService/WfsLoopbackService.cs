// Stand-in for the JSDI traffic WFS: answers every GetFeature request on 127.0.0.1 with the GeoJSON (and status) the test gives.
using System.Net;
using System.Text;

namespace JsdiWfsService;

public sealed class WfsLoopbackService : IDisposable
{
    private readonly LoopbackHttpListener _listener;

    public WfsLoopbackService(string geoJson, HttpStatusCode status = HttpStatusCode.OK)
    {
        _listener = new LoopbackHttpListener(async context =>
        {
            lock (Requests) Requests.Add(context.Request.Url!.PathAndQuery);
            var body = Encoding.UTF8.GetBytes(geoJson);
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        });
        Url = _listener.Root;
    }

    public string Url { get; }

    /// <summary>Path and query of every request received, in order.</summary>
    public List<string> Requests { get; } = new();

    public void Dispose() => _listener.Dispose();
}

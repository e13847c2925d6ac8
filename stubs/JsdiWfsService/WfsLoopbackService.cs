// Stand-in for the JSDI traffic WFS: answers every GetFeature request on 127.0.0.1 with the GeoJSON (and status) the test gives.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace JsdiWfsService;

public sealed class WfsLoopbackService : IDisposable
{
    private readonly HttpListener _listener = new();

    public WfsLoopbackService(string geoJson, HttpStatusCode status = HttpStatusCode.OK)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Url);
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) when (!_listener.IsListening) { return; }
                lock (Requests) Requests.Add(context.Request.Url!.PathAndQuery);
                var body = Encoding.UTF8.GetBytes(geoJson);
                context.Response.StatusCode = (int)status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        });
    }

    public string Url { get; }

    /// <summary>Path and query of every request received, in order.</summary>
    public List<string> Requests { get; } = new();

    public void Dispose() => _listener.Close();
}

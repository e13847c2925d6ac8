// Stand-in for ArcGIS map-service and NIS IZS locator REST endpoints: answers each GET on 127.0.0.1 with the reply the test gives.
using System.Net;
using System.Text;

namespace MapServiceLoopback;

// Listens on a free loopback port. For each request the test's answer function gets the path and the
// decoded query fields and returns the status code and the JSON text of the reply.
public sealed class MapServiceLoopbackService : IDisposable
{
    private readonly LoopbackHttpListener _listener;
    private readonly Func<string, IReadOnlyDictionary<string, string>, (int Status, string Json)> _answer;

    public MapServiceLoopbackService(Func<string, IReadOnlyDictionary<string, string>, (int Status, string Json)> answer)
    {
        _answer = answer;
        _listener = new LoopbackHttpListener(HandleAsync);
        Url = _listener.Root + "rest";
    }

    public string Url { get; }

    // Path and query fields of every request received, in order.
    public List<(string Path, IReadOnlyDictionary<string, string> Query)> Requests { get; } = new();

    private async Task HandleAsync(HttpListenerContext context)
    {
        var query = context.Request.Url!.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
            .GroupBy(p => WebUtility.UrlDecode(p[0])).ToDictionary(g => g.Key, g => g.Last().Length > 1 ? WebUtility.UrlDecode(g.Last()[1]) : string.Empty);
        var path = context.Request.Url.AbsolutePath;
        lock (Requests)
            Requests.Add((path, query));

        var (status, json) = _answer(path, query);
        var bytes = Encoding.UTF8.GetBytes(json);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
    }

    public void Dispose() => _listener.Dispose();
}

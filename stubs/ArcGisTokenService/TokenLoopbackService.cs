// Stand-in for the ArcGIS Server token service: answers each token request on 127.0.0.1 with the reply the test gives.
using System.Net;
using System.Text;

namespace ArcGisTokenService;

// Listens on a free loopback port. For each request the test's answer function gets the form fields of the
// posted body and returns the status code and the JSON text of the reply.
public sealed class TokenLoopbackService : IDisposable
{
    private readonly LoopbackHttpListener _listener;
    private readonly Func<IReadOnlyDictionary<string, string>, (int Status, string Json)> _answer;

    public TokenLoopbackService(Func<IReadOnlyDictionary<string, string>, (int Status, string Json)> answer)
    {
        _answer = answer;
        _listener = new LoopbackHttpListener(HandleAsync);
        Url = _listener.Root;
    }

    public string Url { get; }

    // Method, path, content type and form fields of every request received, in order.
    public List<(string Method, string Path, string ContentType, IReadOnlyDictionary<string, string> Form)> Requests { get; } = new();

    private async Task HandleAsync(HttpListenerContext context)
    {
        string body;
        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            body = await reader.ReadToEndAsync();
        var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
            .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : string.Empty);
        lock (Requests)
            Requests.Add((context.Request.HttpMethod, context.Request.Url!.AbsolutePath, context.Request.ContentType, form));

        var (status, json) = _answer(form);
        var bytes = Encoding.UTF8.GetBytes(json);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
    }

    public void Dispose() => _listener.Dispose();
}

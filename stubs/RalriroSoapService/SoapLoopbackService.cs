// Stand-in for the RALRIRO GisCfg and GisData SOAP services: answers each SOAP 1.1 request on 127.0.0.1 with the body the test gives.
using System.Net;
using System.Text;

namespace RalriroSoapService;

/// <summary>
/// Listens on a free loopback port. For each request the test's answer function gets the
/// SOAPAction and the request envelope and returns the content of the reply's Body, or, with
/// Fault set, the content of the fault's detail element.
/// </summary>
public sealed class SoapLoopbackService : IDisposable
{
    private const string Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
    private readonly LoopbackHttpListener _listener;
    private readonly Func<string, string, (string Body, bool Fault)> _answer;

    public SoapLoopbackService(Func<string, string, (string Body, bool Fault)> answer)
    {
        _answer = answer;
        _listener = new LoopbackHttpListener(HandleAsync);
        Url = _listener.Root;
    }

    public string Url { get; }

    /// <summary>SOAPAction of every request received, in order.</summary>
    public List<string> Actions { get; } = new();

    private async Task HandleAsync(HttpListenerContext context)
    {
        var action = context.Request.Headers["SOAPAction"]?.Trim('"') ?? string.Empty;
        string request;
        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            request = await reader.ReadToEndAsync();
        lock (Actions)
            Actions.Add(action);

        var (body, fault) = _answer(action, request);
        var content = fault
            ? $"<s:Fault><faultcode>s:Server</faultcode><faultstring>fault</faultstring><detail>{body}</detail></s:Fault>"
            : body;
        var bytes = Encoding.UTF8.GetBytes($"<s:Envelope xmlns:s=\"{Envelope}\"><s:Body>{content}</s:Body></s:Envelope>");
        context.Response.StatusCode = fault ? 500 : 200;
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
    }

    public void Dispose() => _listener.Dispose();
}

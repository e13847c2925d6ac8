// Stand-in for the NIS IZS "DatovaVeta" SOAP service: keeps every message it receives on 127.0.0.1 and accepts it.
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace NisDatovaVetaService;

/// <summary>
/// isAlive and monitoringOr are answered with an empty aliveResponse, every other operation with an
/// empty okResponse.
/// </summary>
public sealed class NisDatovaVetaLoopback : IDisposable
{
    public const string DtoNs = "urn:cz:nisizs:common:dto:datovaveta";
    private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    private readonly LoopbackHttpListener _listener;

    public NisDatovaVetaLoopback()
    {
        _listener = new LoopbackHttpListener(HandleAsync, "DatovaVetaService/");
        Url = _listener.Root + "DatovaVetaService";
    }

    public string Url { get; }

    /// <summary>SOAPAction and the message (the first element of the Body) of every request, in order.</summary>
    public List<(string Action, XElement Message)> Received { get; } = new();

    private async Task HandleAsync(HttpListenerContext context)
    {
        var action = context.Request.Headers["SOAPAction"]?.Trim('"') ?? string.Empty;
        var envelope = await XDocument.LoadAsync(context.Request.InputStream, LoadOptions.None, CancellationToken.None);
        lock (Received)
            Received.Add((action, envelope.Root?.Element(Soap + "Body")?.Elements().FirstOrDefault()));

        var reply = action is "isAlive" or "monitoringOr" ? "aliveResponse" : "okResponse";
        var bytes = Encoding.UTF8.GetBytes($"<s:Envelope xmlns:s=\"{Soap}\"><s:Body><{reply} xmlns=\"{DtoNs}\" /></s:Body></s:Envelope>");
        context.Response.StatusCode = 200;
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
    }

    public void Dispose() => _listener.Dispose();
}

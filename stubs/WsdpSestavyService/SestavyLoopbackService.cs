// Stand-in for the ČÚZK WSDP "sestavy" SOAP service: generates, lists, returns and deletes reports over HTTPS on 127.0.0.1, the report file as an MTOM attachment.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace WsdpSestavyService;

/// <summary>
/// Listens on a free loopback port with a certificate of its own. A generuj* request creates a report
/// holding the file the test's function gives for the request envelope; seznamSestav reports the
/// test's states for it one call after another, the last one repeating; vratSestavu returns the file;
/// smazSestavu deletes the report.
/// </summary>
public sealed class SestavyLoopbackService : IDisposable
{
    private const string Types = "http://katastr.cuzk.cz/sestavy/types/v2.9";
    private const string Boundary = "sestavy-boundary";
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    private readonly Func<string, byte[]> _file;
    private readonly string[] _states;
    private readonly Dictionary<long, (byte[] File, int Polls)> _reports = new();
    private long _nextId = 1000;
    private readonly X509Certificate2 _certificate;

    public SestavyLoopbackService(Func<string, byte[]> file, params string[] states)
    {
        _file = file;
        _states = states;
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddIpAddress(IPAddress.Loopback);
        request.CertificateExtensions.Add(names.Build());
        using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        _certificate = X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
        _listener.Start();
        Url = $"https://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}/sestavy";
        _ = Task.Run(ServeAsync);
    }

    public string Url { get; }

    /// <summary>Operation and request envelope of every call received, in order.</summary>
    public List<(string Operation, string Envelope)> Requests { get; } = new();

    /// <summary>Ids of the reports still on the server.</summary>
    public long[] Stored
    {
        get { lock (_reports) return _reports.Keys.ToArray(); }
    }

    private async Task ServeAsync()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await _listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => HandleAsync(client));
        }
    }

    private async Task HandleAsync(TcpClient client)
    {
        using var _ = client;
        using var ssl = new SslStream(client.GetStream());
        await ssl.AuthenticateAsServerAsync(_certificate);
        var head = new List<byte>();
        while (head.Count < 4 || head[^1] != '\n' || head[^3] != '\n')
        {
            var b = ssl.ReadByte();
            if (b < 0)
                return;
            head.Add((byte)b);
        }
        var headers = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n").Skip(1).Where(l => l.Contains(':'))
            .ToDictionary(l => l[..l.IndexOf(':')].Trim(), l => l[(l.IndexOf(':') + 1)..].Trim(), StringComparer.OrdinalIgnoreCase);
        var body = new byte[int.Parse(headers["Content-Length"])];
        await ssl.ReadExactlyAsync(body);

        // The envelope's credentials are never checked here, unlike WSDP, which refuses calls that
        // carry no valid user.
        var action = headers.GetValueOrDefault("SOAPAction", "").Trim('"');
        var operation = action[(action.LastIndexOf('/') + 1)..];
        var envelope = Regex.Match(Encoding.UTF8.GetString(body), @"<(\w+:)?Envelope[\s\S]*</(\w+:)?Envelope>").Value;
        lock (Requests)
            Requests.Add((operation, envelope));
        var (answer, file) = Answer(operation, envelope);

        // Every operation's answer is wrapped in a GenerujSestavuResponse element in this stub,
        // whereas the real service names each response after its own operation, such as
        // seznamSestav or vratSestavu.
        var xml = $"<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><GenerujSestavuResponse xmlns=\"{Types}\">{answer}</GenerujSestavuResponse></s:Body></s:Envelope>";
        var content = new MemoryStream();
        void Write(string text) => content.Write(Encoding.UTF8.GetBytes(text));
        Write($"--{Boundary}\r\nContent-Type: application/xop+xml; charset=utf-8; type=\"text/xml\"\r\nContent-Transfer-Encoding: binary\r\nContent-ID: <root@sestavy>\r\n\r\n{xml}\r\n");
        if (file != null)
        {
            Write($"--{Boundary}\r\nContent-Type: application/octet-stream\r\nContent-Transfer-Encoding: binary\r\nContent-ID: <report@sestavy>\r\n\r\n");
            content.Write(file);
            Write("\r\n");
        }
        Write($"--{Boundary}--\r\n");
        var response = $"HTTP/1.1 200 OK\r\nContent-Type: multipart/related; type=\"application/xop+xml\"; start=\"<root@sestavy>\"; start-info=\"text/xml\"; boundary=\"{Boundary}\"\r\n" +
                       $"Content-Length: {content.Length}\r\nConnection: close\r\n\r\n";
        await ssl.WriteAsync(Encoding.ASCII.GetBytes(response));
        await ssl.WriteAsync(content.ToArray());
        await ssl.FlushAsync();
    }

    private (string Answer, byte[] File) Answer(string operation, string envelope)
    {
        static string Report(long id, string state, string file = "") => $"<reportList><report><id>{id}</id><stav>{state}</stav>{file}</report></reportList>";
        lock (_reports)
        {
            if (operation.StartsWith("generuj"))
            {
                _reports[++_nextId] = (_file(envelope), 0);
                return (Report(_nextId, "čeká"), null);
            }
            var id = long.Parse(Regex.Match(envelope, @"idSestavy>(\d+)<").Groups[1].Value);
            if (!_reports.TryGetValue(id, out var report))
                return ($"<vysledek><zprava type=\"CHYBA\">Sestava {id} neexistuje</zprava></vysledek>", null);
            var state = _states[Math.Min(report.Polls, _states.Length - 1)];
            switch (operation)
            {
                case "seznamSestav":
                    _reports[id] = (report.File, report.Polls + 1);
                    return (Report(id, state), null);
                case "vratSestavu":
                    return (Report(id, state, "<souborSestavy><xop:Include xmlns:xop=\"http://www.w3.org/2004/08/xop/include\" href=\"cid:report@sestavy\"/></souborSestavy>"), report.File);
                default:
                    _reports.Remove(id);
                    return ("", null);
            }
        }
    }

    public void Dispose() => _listener.Stop();
}

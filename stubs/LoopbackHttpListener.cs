// Shared by the loopback stand-ins (compiled into each): an HttpListener on a free 127.0.0.1 port that hands every request to
// the stand-in's handler until it is disposed.
using System.Net;
using System.Net.Sockets;

internal sealed class LoopbackHttpListener : IDisposable
{
    private readonly HttpListener _listener = new();

    // path: what follows the root in the listened prefix ("" listens on the whole port).
    public LoopbackHttpListener(Func<HttpListenerContext, Task> handle, string path = "")
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Root = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Root + path);
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                await handle(context);
            }
        });
    }

    public string Root { get; }

    public void Dispose() => _listener.Close();
}

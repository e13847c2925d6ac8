// Stand-in for the ENOutages API: on 127.0.0.1, GET api/Token/GetToken with the Basic credentials the test gives issues a new
// token valid for the given time; every other api/{Controller}/{Action} needs the current Bearer token and answers the JSON the test gives for it.
using System.Net;
using System.Text;

namespace ENOutagesApiService;

public sealed class ApiLoopbackService : IDisposable
{
    private readonly LoopbackHttpListener _listener;
    private readonly string _basic;
    private readonly TimeSpan _tokenLifetime;
    private readonly IReadOnlyDictionary<string, string> _answers;
    private string _token;
    private int _tokensIssued;

    /// <param name="answers">JSON body for each "Controller/Action".</param>
    public ApiLoopbackService(string userName, string password, TimeSpan tokenLifetime, IReadOnlyDictionary<string, string> answers)
    {
        _basic = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{userName}:{password}"));
        _tokenLifetime = tokenLifetime;
        _answers = answers;
        _listener = new LoopbackHttpListener(HandleAsync);
        Url = _listener.Root;
    }

    public string Url { get; }

    /// <summary>Each request as "Authorization header | path and query", in order.</summary>
    public List<string> Requests { get; } = new();

    private async Task HandleAsync(HttpListenerContext context)
    {
        var authorization = context.Request.Headers["Authorization"] ?? string.Empty;
        var operation = context.Request.Url!.AbsolutePath.TrimStart('/');
        operation = operation.StartsWith("api/") ? operation[4..] : operation;
        lock (Requests) Requests.Add($"{authorization} | {context.Request.Url.PathAndQuery}");

        var (status, body) = (HttpStatusCode.NotFound, "{}");
        if (operation == "Token/GetToken")
        {
            if (authorization == _basic)
            {
                _token = $"token-{++_tokensIssued}";
                var expires = DateTime.Now.Add(_tokenLifetime).ToString("o");
                (status, body) = (HttpStatusCode.OK, $"{{\"token\":\"{_token}\",\"expires\":\"{expires}\"}}");
            }
            else
                status = HttpStatusCode.Unauthorized;
        }
        else if (_token == null || authorization != "Bearer " + _token)
            status = HttpStatusCode.Unauthorized;
        else if (_answers.TryGetValue(operation, out var answer))
            (status, body) = (HttpStatusCode.OK, answer);

        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = (int)status;
        context.Response.ContentType = "application/json";
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
    }

    public void Dispose() => _listener.Dispose();
}

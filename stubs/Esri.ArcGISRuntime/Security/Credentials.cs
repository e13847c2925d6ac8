// Stand-in for the Esri ArcGIS Maps SDK: credentials kept by the authentication manager; no token is asked for, a credential keeps what it is given.
using System.Net;

namespace Esri.ArcGISRuntime.Security;

public enum AuthenticationType { Token, NetworkCredential }

public abstract class Credential
{
    public Uri ServiceUri { get; set; }
}

public class AccessTokenCredential : Credential
{
    public string Username { get; private init; }

    public static Task<AccessTokenCredential> CreateAsync(Uri serviceUri, string username, string password) =>
        Task.FromResult(new AccessTokenCredential { ServiceUri = serviceUri, Username = username });
}

public class ArcGISNetworkCredential : Credential
{
    public ICredentials Credentials { get; set; }
}

public class CredentialRequestInfo
{
    public Uri ServiceUri { get; init; }
}

// Asked for a credential when a service refuses a request; no request is sent here, so it is never asked.
public class ChallengeHandler(Func<CredentialRequestInfo, Task<Credential>> handler)
{
}

public partial class AuthenticationManager
{
    private readonly List<Credential> _credentials = [];

    public IEnumerable<Credential> Credentials => _credentials;
    public ChallengeHandler ChallengeHandler { get; set; }

    public void AddCredential(Credential credential) => _credentials.Add(credential);

    public void RemoveAllCredentials() => _credentials.Clear();
}

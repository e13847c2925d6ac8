using System.Security.Cryptography;
using System.Text;
using System.Windows;
using Esri.ArcGISRuntime.Security;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.LayersManagerPlugin.Security;

/// <summary>
/// Login of one map service, kept in the settings (the password encrypted with the rest).
/// </summary>
public class ServiceCredential
{
    public AuthenticationType Type { get; set; }
    public string Url { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
}

/// <summary>
/// Keeps the logins of the map services, registers them with the runtime's AuthenticationManager and
/// hands them to the settings as one encrypted text (LayersManagerPluginProperties.Credentials). A
/// service that asks for a login the manager does not know opens AddCredentialWindow.
/// </summary>
public class CredentialManager : ISingletonService
{
    private const string Passphrase = "WELNEVEL.LayersManagerPlugin.CredentialManager";
    private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes(Passphrase));
    private static readonly byte[] IV = MD5.HashData(Encoding.UTF8.GetBytes(Passphrase));

    private readonly ILogger<CredentialManager> _logger;
    private readonly List<ServiceCredential> _credentials = new();

    public CredentialManager(ILogger<CredentialManager> logger)
    {
        _logger = logger;
        AuthenticationManager.Current.ChallengeHandler = new ChallengeHandler(AskForCredentialAsync);
    }

    /// <summary>
    /// Replaces the known logins with those of the saved text; a text that cannot be read is logged and
    /// leaves none.
    /// </summary>
    public async Task Load(string credentials)
    {
        _credentials.Clear();
        if (string.IsNullOrWhiteSpace(credentials))
        {
            return;
        }

        try
        {
            var saved = JsonConvert.DeserializeObject<List<ServiceCredential>>(AesEncryptionHelper.DecryptString(credentials, Key, IV));
            foreach (var credential in saved ?? new List<ServiceCredential>())
            {
                await Add(credential);
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Credentials could not be read");
        }
    }

    public string PrepareForSave()
    {
        return _credentials.Count == 0 ? null : AesEncryptionHelper.EncryptString(JsonConvert.SerializeObject(_credentials), Key, IV);
    }

    /// <summary>
    /// A login without a user name is not kept; a new login for the same address and type replaces the
    /// old one.
    /// </summary>
    public async Task Add(ServiceCredential credential)
    {
        if (string.IsNullOrWhiteSpace(credential?.Username) || string.IsNullOrWhiteSpace(credential.Url))
        {
            return;
        }

        try
        {
            AuthenticationManager.Current.AddCredential(await CreateAsync(credential));
            _credentials.RemoveAll(c => c.Url == credential.Url && c.Type == credential.Type);
            _credentials.Add(credential);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Credential for {Url} could not be created", credential.Url);
        }
    }

    private static async Task<Credential> CreateAsync(ServiceCredential credential)
    {
        var uri = new Uri(credential.Url);
        if (credential.Type == AuthenticationType.NetworkCredential)
        {
            return new ArcGISNetworkCredential { ServiceUri = uri, Credentials = new System.Net.NetworkCredential(credential.Username, credential.Password) };
        }

        return await AccessTokenCredential.CreateAsync(uri, credential.Username, credential.Password);
    }

    private async Task<Credential> AskForCredentialAsync(CredentialRequestInfo info)
    {
        var window = await Application.Current.Dispatcher.InvokeAsync(() =>
        {
            var addCredentialWindow = new AddCredentialWindow { Url = info.ServiceUri?.ToString(), Owner = Application.Current.MainWindow };
            return addCredentialWindow.ShowDialog() == true ? addCredentialWindow : null;
        });
        if (window == null)
        {
            return null;
        }

        var credential = new ServiceCredential
        {
            Type = Enum.Parse<AuthenticationType>(window.SelectedCredentialType),
            Url = window.Url,
            Username = window.Username,
            Password = window.Password
        };
        await Add(credential);
        return AuthenticationManager.Current.Credentials.LastOrDefault(c => c.ServiceUri?.ToString() == credential.Url);
    }
}

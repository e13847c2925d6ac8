// Stand-in for the Esri ArcGIS Maps SDK: authentication; no credential is made or sent.
namespace Esri.ArcGISRuntime.Security;

public partial class AuthenticationManager
{
    public static AuthenticationManager Current { get; } = new();
}

namespace WELNEVEL.CatalogModel.Model;

/// <summary>
/// How a service gets its credentials.
/// </summary>
public enum ServiceAuthorizationType
{
    ArcGisToken,
    ArcGisPortalToken,
    OtherLogin,

    /// <summary>
    /// No login is asked for.
    /// </summary>
    None,

    // Names the callers use: a token of the server's own token service, a token of the portal
    // (which the code builds for WindowsAuthentication), a user name and password sent with the requests.
    Token = ArcGisToken, TokenArcGIS = ArcGisToken,
    Portal = ArcGisPortalToken, TokenArcGISPortal = ArcGisPortalToken, WindowsAuthentication = ArcGisPortalToken,
    BasicAuthentication = OtherLogin, HTTPBasicCredential = OtherLogin,
    NullAuthentication = None
}

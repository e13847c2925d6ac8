namespace WELNEVEL.CatalogModel.Model;

/// <summary>
/// How a service gets its credentials.
/// </summary>
public enum ServiceAuthorizationType
{
    ArcGisToken,
    ArcGisPortalToken,
    OtherLogin
}

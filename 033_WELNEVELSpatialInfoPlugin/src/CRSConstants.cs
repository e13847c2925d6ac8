namespace WELNEVEL.SpatialInfoPlugin;

/// <summary>
/// Well-known ids of the coordinate systems the services are asked in.
/// </summary>
public static class CRSConstants
{
    public const int WKID_5514 = 5514;
}

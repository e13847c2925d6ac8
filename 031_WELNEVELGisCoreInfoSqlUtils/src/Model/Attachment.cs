namespace WELNEVEL.GisCore.InfoSqlUtils.Model;

/// <summary>
/// Describes one attachment of a result, named by Name and Id and reached through Url.
/// </summary>
public class Attachment
{
    /// <summary>
    /// Der Anhang-Name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Die Anhang-Id
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Die Url für den Anhang
    /// </summary>
    public string Url { get; set; }
}

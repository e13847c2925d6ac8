// Stand-in for the Esri ArcGIS Maps SDK: the portal and its items; the portal is not asked, so no user is signed in and searches find nothing.
namespace Esri.ArcGISRuntime.Portal;

public enum PortalItemType { WebMap }

public class ArcGISPortal
{
    public Uri Uri { get; private init; }
    public PortalUser User { get; }

    public static Task<ArcGISPortal> CreateAsync() => CreateAsync(null);

    public static Task<ArcGISPortal> CreateAsync(Uri portalUri) => Task.FromResult(new ArcGISPortal { Uri = portalUri });

    public Task<PortalQueryResultSet<PortalItem>> FindItemsAsync(PortalQueryParameters queryParameters) =>
        Task.FromResult(new PortalQueryResultSet<PortalItem>());
}

/// <summary>
/// The limit is taken but not kept, so the 1 passed by CreateForItemsWithId is lost here. The SDK
/// keeps it in a Limit property.
/// </summary>
public class PortalQueryParameters(string query, int limit)
{
    public string Query { get; } = query;

    public static PortalQueryParameters CreateForItemsWithId(string itemId) => new($"id:{itemId}", 1);
}

public class PortalQueryResultSet<T>
{
    public IReadOnlyList<T> Results { get; init; } = [];
}

public class PortalItem
{
    public string ItemId { get; init; }
    public string Title { get; init; }
    public PortalItemType Type { get; init; }
}

public class PortalFolder
{
    public string FolderId { get; init; }
}

public class PortalUserContent
{
    public IReadOnlyList<PortalItem> Items { get; init; } = [];
    public IReadOnlyList<PortalFolder> Folders { get; init; } = [];
}

public class PortalUser
{
    public Task<PortalUserContent> GetContentAsync() => Task.FromResult(new PortalUserContent());

    public Task<IEnumerable<PortalItem>> GetContentAsync(string folderId) => Task.FromResult<IEnumerable<PortalItem>>([]);
}

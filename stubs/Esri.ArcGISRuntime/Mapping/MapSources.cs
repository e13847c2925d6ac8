// Stand-in for the Esri ArcGIS Maps SDK: maps made from a portal item or a mobile map package; nothing is read, so a package holds no map.
using Esri.ArcGISRuntime.Portal;

namespace Esri.ArcGISRuntime.Mapping;

public partial class Map
{
    public Map(PortalItem item) => Item = item;

    public PortalItem Item { get; }
    public Exception LoadError { get; }
}

public class MobileMapPackage
{
    public string Path { get; private init; }
    public IReadOnlyList<Map> Maps { get; } = [];

    public static Task<MobileMapPackage> OpenAsync(string path) => Task.FromResult(new MobileMapPackage { Path = path });

    public Task LoadAsync() => Task.CompletedTask;
}

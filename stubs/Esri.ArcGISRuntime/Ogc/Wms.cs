// Stand-in for the Esri ArcGIS Maps SDK: WMS service descriptions; the service is not asked, so it describes no layer.
namespace Esri.ArcGISRuntime.Ogc;

public class WmsService(Uri serviceUri)
{
    public Uri ServiceUri { get; } = serviceUri;
    public WmsServiceInfo ServiceInfo { get; } = new();

    public Task LoadAsync() => Task.CompletedTask;
}

public class WmsServiceInfo
{
    public IReadOnlyList<WmsLayerInfo> LayerInfos { get; init; } = [];
}

public class WmsLayerInfo
{
    public string Name { get; init; }
    public IReadOnlyList<WmsLayerInfo> LayerInfos { get; init; } = [];
}

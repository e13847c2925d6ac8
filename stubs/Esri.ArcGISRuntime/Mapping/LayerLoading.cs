// Stand-in for the Esri ArcGIS Maps SDK: loading a layer; no server is asked, so it loads at once with nothing.
namespace Esri.ArcGISRuntime.Mapping;

public partial class Layer
{
    public Task LoadAsync() => Task.CompletedTask;
}

// Stand-in for the Esri ArcGIS Maps SDK: the encoded bytes of an image; nothing is decoded.
namespace Esri.ArcGISRuntime.UI;

public partial class RuntimeImage
{
    public Task LoadAsync() => Task.CompletedTask;

    public Task<Stream> GetEncodedBufferAsync() => Task.FromResult<Stream>(new MemoryStream(_imageData, false));
}

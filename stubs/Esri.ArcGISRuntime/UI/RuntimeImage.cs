// Stand-in for the Esri ArcGIS Maps SDK: images for symbols; the bytes are kept, nothing is decoded.
namespace Esri.ArcGISRuntime.UI;

public partial class RuntimeImage(byte[] imageData)
{
    private readonly byte[] _imageData = imageData;
}

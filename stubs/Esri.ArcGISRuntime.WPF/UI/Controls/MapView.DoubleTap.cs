// Stand-in for the Esri ArcGIS Maps SDK: the map view's double-tap event, raised by a mouse double click on the view; handling it marks the click handled.
using System.Windows.Input;

namespace Esri.ArcGISRuntime.UI.Controls;

public class GeoViewInputEventArgs : EventArgs
{
    public bool Handled { get; set; }
}

public partial class MapView
{
    public event EventHandler<GeoViewInputEventArgs> GeoViewDoubleTapped;

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        var args = new GeoViewInputEventArgs();
        GeoViewDoubleTapped?.Invoke(this, args);
        e.Handled |= args.Handled;
    }
}

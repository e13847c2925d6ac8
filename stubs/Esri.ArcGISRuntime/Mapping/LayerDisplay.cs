// Stand-in for the Esri ArcGIS Maps SDK: change notification of layers (visibility) and the display settings of map image sublayers and overlays; they keep what they are given.
using System.ComponentModel;

namespace Esri.ArcGISRuntime.Mapping
{
    public partial class Layer : INotifyPropertyChanged
    {
        private bool _isVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public partial class ArcGISMapImageSublayer
    {
        public double Opacity { get; set; } = 1;
        public bool LabelsEnabled { get; set; }

        // The service is not asked, so no sublayer has sublayers.
        public IReadOnlyList<ArcGISSublayer> Sublayers { get; } = [];
    }
}

namespace Esri.ArcGISRuntime.UI
{
    public partial class GraphicsOverlay
    {
        public double Opacity { get; set; } = 1;
    }
}

/*
 * Holds one layer's display state (its Layer, error text and LayerViewStatus) for data binding.
 * Error and Status notify listeners through the shared Raise extension, and ParsedUrl is computed
 * from the current Layer on every read.
 */
using Esri.ArcGISRuntime.Mapping;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WELNEVEL.Commons.EsriUtils.LayerUtils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.JalnoRio.MapRendering;

public class LayerStatusInfo : INotifyPropertyChanged
{
    private string _error;

    private LayerViewStatus _status;

    private long _lastLoadTime;

    public event PropertyChangedEventHandler PropertyChanged;

    public string Error
    {
        get => _error;
        set
        {
            _error = value;
            PropertyChanged.Raise(() => Error);
        }
    }

    public Layer Layer { get; set; }

    public string ParsedUrl => Layer.GetUrl();

    public LayerViewStatus Status
    {
        get => _status;
        // Raises PropertyChanged on every assignment, even when the new value equals the old one.
        set
        {
            _status = value;
            PropertyChanged.Raise(() => Status);
        }
    }

    private readonly Stopwatch _stopwatch = new();

}

using System.Collections.ObjectModel;
using System.ComponentModel;
using Esri.ArcGISRuntime.Mapping;
using Newtonsoft.Json;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.InfoLayerPlugin.Models;

/// <summary>
/// A WMS service asked for GetFeatureInfo on a map click, with the sublayers to ask.
/// </summary>
public class WmsInfo : INotifyPropertyChanged
{
    private string _displayName;
    private string _url;
    private string _version;

    public string DisplayName
    {
        get => _displayName;
        set
        {
            _displayName = value;
            PropertyChanged.Raise(() => DisplayName);
        }
    }

    public string Url
    {
        get => _url;
        set
        {
            _url = value;
            PropertyChanged.Raise(() => Url);
        }
    }

    public string Version
    {
        get => _version;
        set
        {
            _version = value;
            PropertyChanged.Raise(() => Version);
        }
    }

    public ObservableCollection<WmsSublayerInfo> Sublayers { get; set; } = [];

    /// <summary>
    /// The map layer of Url, looked up when first needed; not saved.
    /// </summary>
    [JsonIgnore]
    public WmsLayer WmsLayer { get; set; }

    public WmsInfo Clone() => new()
    {
        DisplayName = DisplayName,
        Url = Url,
        Version = Version,
        Sublayers = new(Sublayers.Select(x => new WmsSublayerInfo { Name = x.Name, Selected = x.Selected }))
    };

    public void Clear()
    {
        DisplayName = null;
        Url = null;
        Version = null;
        WmsLayer = null;
        Sublayers.Clear();
    }

    public event PropertyChangedEventHandler PropertyChanged;
}

public class WmsSublayerInfo
{
    public string Name { get; set; }
    public bool Selected { get; set; }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.GisCore.PluginInterfaces.Models;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface IInfoLayers
  {
    /// <summary>
    /// This property keeps all positions object for layers which was controlled on nearest position
    /// </summary>
    ObservableCollection<PositionObject> PositionObjects { get; }
    /// <summary>
    /// Attribute names of one sublayer of an info layer.
    /// </summary>
    Dictionary<string, string> GetInfoAttributtes(string infoLayerId, int subLayerId);

    /// <summary>
    /// This event indicated changed info layers or sublayer. This event is used for example for clearing information in infomaptip panel.
    /// </summary>
    event EventHandler InfoLayersChanged;
    /// <summary>
    /// Results keyed by info layer id, each a list of rows of field name and value; the token lets
    /// a newer position cancel a running query.
    /// </summary>
    Task<Dictionary<string, List<Dictionary<string, string>>>> GetInfoResultsAsync(MapPoint position, List<string> infoLayerIds, CancellationToken token);
    /// <summary>
    /// Get nearest position object information
    /// </summary>
    Task<Dictionary<string, string>> GetNearestInfoAsync(double x, double y);
  }
}

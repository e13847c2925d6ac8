using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void ZoomToFindAddressHandler(string uuid);

  public delegate void ZoomToAllFindAddressResultHandler();

  public delegate void SelectedFindAddressHandler(string uuid);

  public delegate void SetCollectionHandler();

  /// <summary>
  /// Address search, place information and shortcut collections for plugins.
  /// </summary>
  public interface ISpatial
  {
    /// <summary>
    /// Get NIS information by position. 
    /// </summary>
    /// <param name="position">Position in map</param>
    /// <param name="distance">Distance from position (when radius onlz set 0, than result is intersected)(when distance is set 0, than result is intersected)</param>
    /// <param name="attributes">Result attributes</param>
    /// <param name="isGetDistance">Return distance from position. Is setting false, return null</param>
    /// <returns>fi1 result attributes, inedx 2 nearest position</returns>
    Task<System.Tuple<Dictionary<string, string>, MapPoint>> GetNISInformationAsync(MapPoint position, double distance,
      List<string> attributes, bool isGetDistance = false);

    /// <summary>
    /// Get NIS information by position. 
    /// </summary>
    /// <param name="position">Position in map</param>
    /// <param name="attributes">Query attributes</param>
    /// <returns>result attributes</returns>
    Task<Dictionary<string, string>> GetZSJNISInformationAsync(MapPoint position, List<string> attributes);

    /// <summary>
    /// Same shape as GetNISInformationAsync: attributes plus nearest point.
    /// </summary>
    Task<Tuple<Dictionary<string, string>, MapPoint>> GetWorldInformationAsync(MapPoint position, double distance,
      List<string> attributes, bool isGetDistance);

    /// <summary>
    /// Find graphics by id and poi type id
    /// </summary>
    /// <param name="id">NIS ID</param>
    /// <param name="poiTypeId">POI Type id</param>
    /// <returns>Graphics</returns>
    Task<Feature> FindGraphicNisizsAsync(string id, string poiTypeId);

    /// <summary>
    /// Starts a search; results appear in ResultFoundAddresses.
    /// </summary>
    void DoFindAddresses(string searchText);

    /// <summary>
    /// Settable, so binding to the old collection misses results once it is replaced.
    /// </summary>
    ObservableCollection<AddressCandidate> ResultFoundAddresses { get; set; }

    /// <summary>
    /// Adds a menu item to the spatial info results list.
    /// </summary>
    void RegisterContextMenuToSpatialInfoResults(UIElement menuItem);


    /// <summary>
    /// Search point corresponding with village data
    /// </summary>
    /// <param name="code">INRP seat code</param>
    /// <returns>MapPoint</returns>
    Task<Envelope> GetVillageExtentFromCodeAsync(int code);

    /// <summary>
    /// Search point corresponding with street
    /// </summary>
    /// <param name="code">code of building address (not INRP) </param>
    /// <returns></returns>
    Task<MapPoint> GetStreetPointFromCodeAsync(int code);

    /// <summary>
    /// Search point corresponding with address in public map search
    /// </summary>
    /// <param name="code">code of building adress</param>
    /// <returns></returns>
    Task<MapPoint> GetAddressPointFromCodeAsync(int code);

    /// <summary>
    /// Spatial info uuid (name, used in UI)
    /// </summary>
    Dictionary<string, bool> UsedSpatialInfos { get; }

    /// <summary>
    /// Setter for uuid in spatial infos
    /// </summary>
    /// <param name="uuid">see <see cref="UsedSpatialInfos"/></param>
    /// <param name="isUse">see <see cref="UsedSpatialInfos"/></param>
    void SetUsedSpatialInfo(string uuid, bool isUse);

    /// <summary>
    /// Enable all spatial infos
    /// </summary>
    /// <param name="isUse">Used / unused</param>
    void EnableAllSpatialInfo(bool isUse = true);

    /// <summary>
    /// Register collection which will be handle in shortcut.
    /// </summary>
    /// <param name="id">Unique id fo collection</param>
    /// <param name="handledCollection">Handled collection</param>
    /// <param name="displayName">Display name for user</param>
    /// <param name="xPath"> Path to x value for fast zoom during holding shortcut</param>
    /// <param name="yPath">Path to y value for fast zoom during holding shortcut</param>
    /// <param name="searchPath">Path to search name</param>
    /// <param name="addressPath">Path to address value for fast zoom during holding shortcut</param>
    void RegisterCollection(int id, IEnumerable handledCollection, string displayName, string xPath, string yPath,
      string searchPath, string addressPath);

    /// <summary>
    /// This event is fired, when collection change. After this event you need call again register collection in <see cref="ISpatial.RegisterCollection"/>
    /// </summary>
    event SetCollectionHandler SetCollection;

    /// <summary>
    /// This event is fired, when selected address and zoomed to it (doubleclick, >1 selected item (enter))
    /// </summary>
    event SelectedFindAddressHandler SelectedFindAddress;

    /// <summary>
    /// This event is fired, when zoomed to selected address)
    /// </summary>
    event ZoomToFindAddressHandler ZoomToFindAddress;

    /// <summary>
    /// This event is fired, when user zoom to all results
    /// </summary>
    event ZoomToAllFindAddressResultHandler ZoomToAllFindAddressResult;

    /// <summary>
    /// This event is fire, when user want to clear all results
    /// </summary>
    event ClearAllFindAddressResultHandler ClearAllFindAddressResult;

    /// <summary>
    /// get name by uuid for layouts (they need colletion and searem menu)
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    string GetNameByUuid(string uuid);

    /// <summary>
    /// Find address using coordinates it is usefull for ruian internal search
    /// </summary>
    /// <param name="from">minimal coordinates</param>
    /// <param name="to">maximal coordinates</param>
    void UseCoordToSearch(MapPoint from, MapPoint to = null);
  }
}

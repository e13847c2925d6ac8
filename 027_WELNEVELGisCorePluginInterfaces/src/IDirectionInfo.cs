using System.Collections.Generic;
using WELNEVEL.GisCore.PluginInterfaces.Models;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// Direction and info switches keyed by uuid. In UsedDirections the value is bool? so a direction
  /// can be on, off or left undecided.
  /// </summary>
  public interface IDirectionInfo
  {
    /// <summary>
    /// Used infos (name, used)
    /// </summary>
    Dictionary<string, bool> UsedInfos { get; }
    /// <summary>
    /// Setter for used infos
    /// </summary>
    /// <param name="uuid">see <see cref="UsedInfos"/></param>
    /// <param name="isUse">see <see cref="UsedInfos"/></param>
    void SetUsedInfo(string uuid, bool isUse);
    /// <summary>
    /// Used infos (name, used)
    /// </summary>
    /// <param name="isUse">Used / unused</param>
    void EnableAllInfo(bool isUse = true);
    /// <summary>
    /// Used direction info (name, used)
    /// </summary>
    Dictionary<string, bool?> UsedDirections { get; }
    /// <summary>
    /// Setter for used direction
    /// </summary>
    /// <param name="uuid">see <see cref="UsedDirections"/></param>
    /// <param name="isCenterScreen">see <see cref="UsedDirections"/></param>
    void SetUsedDictionary(string uuid, bool? isCenterScreen);
    
    /// <summary>
    /// Disable all direction info
    /// </summary>
    /// <param name="isCenter"></param>
    /// <param name="isCursor"></param>
    /// <param name="isClosestFacilities"></param>
    void DisableAllDirections(bool isCenter = true, bool isCursor = true, bool isClosestFacilities = false);
    /// <summary>
    /// Temporally save maptips information results
    /// </summary>
    /// <param name="list"></param>
    void SetGeocodeReverseMaptip(List<MaptipResult> list);
    /// <summary>
    /// Get direction name by uuid
    /// </summary>
    /// <param name="uuid">see <see cref="UsedDirections"/></param>
    /// <returns>see <see cref="UsedDirections"/>, default null</returns>
    string GetDirectionNameByUuid(string uuid);
    /// <summary>
    /// Get used info name by uuid
    /// </summary>
    /// <param name="uuid">see <see cref="UsedInfos"/></param>
    /// <returns>see <see cref="UsedInfos"/>, dedault null</returns>
    string GetUsedInfoNameByUuid(string uuid);
  }
}

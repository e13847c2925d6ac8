/*
 * Mirrors an ArcGIS GeocodeResult in a class with public setters. It is filled either from a
 * GeocodeResult or by setting the properties, and ToCustom converts a whole result list in its
 * original order.
 */
using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.Geocoding;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// creates class that is not sealed for better workflow with mvvm
  /// </summary>
  public class CustomGeocodeResult
  {
    public CustomGeocodeResult(GeocodeResult geocodeResult)
    {
      Label = geocodeResult.Label;
      DisplayLocation = geocodeResult.DisplayLocation;
      Score = geocodeResult.Score;
      // Assigns the GeocodeResult's dictionary reference rather than building a new dictionary.
      Attributes = geocodeResult.Attributes;
    }

    /// <summary>
    /// Leaves every property at its default, including a null Attributes.
    /// </summary>
    public CustomGeocodeResult()
    {
    }

    public string Label { get; set; }
    public MapPoint DisplayLocation { get; set; }
    public double Score { get; set; }
    public IReadOnlyDictionary<string, object> Attributes { get; set; }
  }

  public static class CustomGeocodeResultExtensions
  {
    public static List<CustomGeocodeResult> ToCustom(this IReadOnlyList<GeocodeResult> results)
    {
      return results.Select(r => new CustomGeocodeResult(r)).ToList();
    }
  }
}

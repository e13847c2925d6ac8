/*
 * Holds one address search hit as a read-only label, map location, score and attribute map. It can
 * be built from a mutable dictionary, a read-only dictionary or a CustomGeocodeResult.
 */
using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  
  public class AddressCandidate
  {
    public string Label { get; }
    public MapPoint Location { get; }
    public double Score { get; }
    public Dictionary<string, object> Attributes { get; } 
    
    public AddressCandidate(string label, MapPoint location, double score, Dictionary<string, object> attributes)
    {
      Label = label;
      Location = location;
      Score = score;
      // Keeps the caller's dictionary object itself, so later edits by the caller show through
      // Attributes.
      Attributes = attributes;
    }
    
    
    public AddressCandidate(string label, MapPoint location, double score, IReadOnlyDictionary<string, object> attributes)
    {
      Label = label;
      Location = location;
      Score = score;
      // ToDictionary builds a new dictionary from the read-only source, while the entry values
      // themselves are shared.
      Attributes = attributes.ToDictionary(pair => pair.Key,pair => pair.Value);
    }

    public AddressCandidate(CustomGeocodeResult candidate)
    {
      Label = candidate.Label;
      Location = candidate.DisplayLocation;
      Score = candidate.Score;
      // Throws if candidate.Attributes is null, as it is after CustomGeocodeResult's parameterless
      // constructor.
      Attributes = candidate.Attributes.ToDictionary(pair => pair.Key,pair => pair.Value);
    }
    
  }
}

using System;
using System.Collections.Generic;

namespace WELNEVEL.JsdiPlugin.DTOs;

/// <summary>
/// Mirrors the WFS JSON feature collection; lowercase names match the JSON keys.
/// </summary>
public class JsdiFeatureCollectionDTO
{
    public string type { get; set; }

    // Total number of JSDI data returned from server
    public int? totalFeatures { get; set; }

    /// <summary>
    /// List of JSDI data
    /// </summary>
    public List<JsdiFeatureDTO> features { get; set; }

}

public class JsdiFeatureDTO
{
    public string type { get; set; }
    
    // Unique value of each incident
    public string id { get; set; }

    /// <summary>
    /// Geometry of the incident
    /// </summary>
    public JsdiGeometryDTO geometry { get; set; }

    public string geometry_name { get; set; } 

    // Additional information about incident. Type, duration etc.
    public JsdiPropertiesDTO properties { get; set; } 
}

public class JsdiGeometryDTO
{    
    public string type { get; set; }
    /// <summary>
    /// Needs at least two values, x then y, which are read by index when the graphics are built.
    /// </summary>
    public double[] coordinates { get; set; }
}

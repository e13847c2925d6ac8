/*
 * Holds a geocode result as a dictionary of address attributes plus a location with plain double x
 * and y coordinates.
 */
using System.Collections.Generic;

namespace WELNEVEL.SpatialInfoPlugin.ViewModels
{
    public class NISGeocodeResultDTO
    {
        public Dictionary<string, object> address { get; set; }
        public NISLocation location { get; set; }
    }

    public class NISLocation
    {
        public double x { get; set; }
        public double y { get; set; }
    }
}

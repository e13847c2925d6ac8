/*
 * Wraps a single Address under the lower-case property name address.
 */
namespace WELNEVEL.SpatialInfoPlugin.Models.NIS;

public class ReverseGeocodeZSJ
{
    public Address address { get; set; }
}

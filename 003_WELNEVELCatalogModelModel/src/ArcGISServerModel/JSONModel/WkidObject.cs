/*
 * Wraps a spatial reference's well-known id as a single integer.
 */
namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

public class WkidObject
{
    public int Wkid { get; set; }
}

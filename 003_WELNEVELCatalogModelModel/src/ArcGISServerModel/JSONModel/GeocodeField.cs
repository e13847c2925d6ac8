/*
 * A named field, holding only its name as a string.
 */
namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

public class GeocodeField
{
    public string Name { get; set; }
}

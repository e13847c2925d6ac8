/*
 * Describes a field by its name, type and alias as strings.
 */
namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

public class LayerAttributeField
{
    public string Name { get; set; }
    public string Type { get; set; }
    public string Alias { get; set; }
}

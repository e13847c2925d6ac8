/*
 * Describes one relationship between a layer and a related table, identified by numeric ids, with
 * string role and cardinality.
 */
namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

public class RelationShip
{
    public long Id { get; set; }

    public string Name { get; set; }

    public long RelatedTableId { get; set; }

    public string Role { get; set; }

    public string KeyField { get; set; }

    public string Cardinality { get; set; }

    public bool Composite { get; set; }
}

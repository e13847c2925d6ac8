/*
 * A named attribute whose alias reads as its name when the alias is null, empty or whitespace.
 */
namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class LayerAttribute
{
    private string _alias;

    public string Name { get; set; }

    public string Alias
    {
        get => !string.IsNullOrWhiteSpace(_alias) ? _alias : Name;
        set => _alias = value;
    }
}

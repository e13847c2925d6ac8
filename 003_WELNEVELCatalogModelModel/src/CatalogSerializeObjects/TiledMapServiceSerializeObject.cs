/*
 * A saved tiled map service, recorded by its URL in a public field.
 */
namespace WELNEVEL.CatalogModel.Model.CatalogSerializeObjects
{
    public class TiledMapServiceSerializeObject : BaseCatalogObect
    {
        public string Url;
    }
}

/*
 * A saved vector tiled map service, recorded by its URL.
 */
namespace WELNEVEL.CatalogModel.Model.CatalogSerializeObjects
{
    public class VectorTiledMapServiceSerializeObject : BaseCatalogObect
    {
        public string Url;
    }
}

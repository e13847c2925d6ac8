/*
 * A saved local tile cache, recorded by its path.
 */
namespace WELNEVEL.CatalogModel.Model.CatalogSerializeObjects
{
    public class LocalTiledSerializeObject : BaseCatalogObect
    {
        public string Path { get; set; }
    }
}

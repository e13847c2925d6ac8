/*
 * Describes a JSON data source by name and URL, plus the names of the attributes that locate the
 * items, the X and Y coordinates and the position.
 */
namespace WELNEVEL.CatalogModel.Model.JSON
{
    public class JSONLayer
    {
        public string Name { get; set; }
        public string URL { get; set; }
        public string XAttribute { get; set; }
        public string YAttribute { get; set; }
        public string PositionAttribute { get; set; }
        public string ItemsAttribute { get; set; }
    }
}

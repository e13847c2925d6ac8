/*
 * Describes an XML data source by name and URL, plus the names of the item, X and Y attributes.
 */
namespace WELNEVEL.CatalogModel.Model.XML
{
    public class XMLLayer
    {
        public string Name { get; set; }
        public string URL { get; set; }
        public string XAttribute { get; set; }
        public string YAttribute { get; set; }
        public string ItemsAttribute { get; set; }
    }
}

/*
 * Holds only the URL of a GeoRSS feed; its constructor does nothing.
 */
namespace WELNEVEL.CatalogModel.Model.GeoRSS
{
    public class GeoRSSService
    {

        public string Url { get; set; }

        public GeoRSSService()
        {

        }
    }
}

/*
 * Plain settable data holder for an attachment's name, id and URL.
 */
namespace WELNEVEL.InfoLayerPlugin.Models
{
    public class Attachment
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public string Url { get; set; }
    }
}

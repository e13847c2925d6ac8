/*
 * A search category whose Id is sent to the locator while IsUse is true.
 */
namespace WELNEVEL.SpatialInfoPlugin.Models
{
    public class NisCategory
    {
        public int Id { get; set; }

        public string DisplayName { get; set; }

        public bool IsUse { get; set; }
    }
}

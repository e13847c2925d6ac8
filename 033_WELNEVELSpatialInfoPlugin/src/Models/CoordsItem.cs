/*
 * Holds a single identifier, and Name returns that same Id value instead of a separate name.
 */
namespace WELNEVEL.SpatialInfoPlugin.Models
{
    public class CoordsItem
    {
        public CoordsItem(string id)
        {
            this.Id = id;
        }

        public string Id;
        public string Name
        {
            get { return Id; }
        }
    }
}

/*
 * Plain, non-notifying sublayer state whose Opacity may be null.
 */
namespace WELNEVEL.MapBookmarksPlugin.Model
{
    public class SubLayerProperties
    {
        public long Id { get; set; }
        public bool Visibility { get; set; }
        public double? Opacity { get; set; }
    }
}

/*
 * Exposes two static view-model slots through instance properties, so bindings on any proxy
 * instance read whatever was last stored in the static fields.
 */
namespace WELNEVEL.MapBookmarksPlugin.Graphics
{
    public class BookmarkProxy
    {
        public static BookmarkViewModel StaticInstance;

        public BookmarkViewModel Instance { get { return StaticInstance; } }

        public static ContextViewModel StaticInstanceContext;

        public ContextViewModel InstanceContext { get { return StaticInstanceContext; } }
    }
}

/*
 * Carries one drag-and-drop: the dragged item, the target item, an index, the Telerik drop
 * position and the collection type.
 */
using Telerik.Windows.Controls;

namespace WELNEVEL.LayersManagerPlugin.LayerConfiguration
{
    public class DropInfo
    {
        public object DraggedItem { get; set; }

        public object DropTargetItem { get; set; }

        public int Index { get; set; }

        public DropPosition DropPosition { get; set; }

        public LayerCollectionType CollectionType { get; set; }
    }
}

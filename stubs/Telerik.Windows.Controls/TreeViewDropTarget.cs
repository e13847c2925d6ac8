// Stand-in for Telerik UI for WPF: where a drag over a tree view would drop, the item under the mouse and before, inside or after it.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.TreeView;

namespace Telerik.Windows.Controls
{
    public enum DropPosition { Before, Inside, After }

    public partial class RadTreeViewItem
    {
        public object Item => ItemsControlFromItemContainer(this)?.ItemContainerGenerator.ItemFromContainer(this);

        public int Index => ItemsControlFromItemContainer(this)?.ItemContainerGenerator.IndexFromContainer(this) ?? -1;
    }

    public partial class RadTreeView
    {
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            SetDropTarget(e);
            base.OnPreviewDragOver(e);
        }

        protected override void OnPreviewDrop(DragEventArgs e)
        {
            SetDropTarget(e);
            base.OnPreviewDrop(e);
        }

        // The upper quarter of an item's header drops before it, the lower quarter after it, the rest inside; no item means inside the tree.
        private static void SetDropTarget(DragEventArgs e)
        {
            if (e.Data.GetData(TreeViewDragDropOptions.Key) is not TreeViewDragDropOptions options)
                return;
            var item = e.OriginalSource as RadTreeViewItem ?? (e.OriginalSource as DependencyObject)?.ParentOfType<RadTreeViewItem>();
            options.DropTargetItem = item;
            options.DropPosition = DropPosition.Inside;
            if (item == null)
                return;
            var header = item.Template?.FindName("PART_Header", item) as FrameworkElement ?? item;
            var y = e.GetPosition(header).Y;
            if (y < header.ActualHeight / 4)
                options.DropPosition = DropPosition.Before;
            else if (y > header.ActualHeight * 3 / 4)
                options.DropPosition = DropPosition.After;
        }
    }
}

namespace Telerik.Windows.Controls.TreeView
{
    public partial class TreeViewDragDropOptions
    {
        public RadTreeViewItem DropTargetItem { get; set; }
        public DropPosition DropPosition { get; set; }
    }
}

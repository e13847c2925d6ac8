// Stand-in for Telerik UI for WPF: dragging tree view items to other controls, on WPF's own drag and drop.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.TreeView;

namespace Telerik.Windows.Controls
{
    public partial class RadTreeView
    {
        public static readonly DependencyProperty IsDragDropEnabledProperty =
            DependencyProperty.Register(nameof(IsDragDropEnabled), typeof(bool), typeof(RadTreeView));

        // Unlike the WPF tree view, the selected item can be set (and bound two way).
        public static new readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem),
            typeof(object), typeof(RadTreeView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private Point? _dragStart;

        public RadTreeView() => SelectedItemChanged += (_, e) => SelectedItem = e.NewValue;

        public bool IsDragDropEnabled { get => (bool)GetValue(IsDragDropEnabledProperty); set => SetValue(IsDragDropEnabledProperty, value); }

        public new object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            _dragStart = e.GetPosition(this);
        }

        // Dragging an item hands it to the drop target as TreeViewDragDropOptions.
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (!IsDragDropEnabled || e.LeftButton != MouseButtonState.Pressed || _dragStart is not { } start ||
                base.SelectedItem is not { } item)
                return;
            var moved = e.GetPosition(this) - start;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            _dragStart = null;
            // Only the one item selected in the WPF tree view is dragged in this stub, whereas
            // Telerik's tree view drags all of its selected items. The drag visual is created but
            // nothing here ever shows it, unlike Telerik's, which follows the mouse.
            var options = new TreeViewDragDropOptions { DraggedItems = new[] { item }, DragVisual = new TreeViewDragVisual() };
            System.Windows.DragDrop.DoDragDrop(this, new DataObject(TreeViewDragDropOptions.Key, options),
                DragDropEffects.Copy | DragDropEffects.Move);
        }
    }
}

namespace Telerik.Windows.Controls.TreeView
{
    public enum DropAction { None, Move, Copy }

    public partial class TreeViewDragDropOptions
    {
        public const string Key = "TreeViewDragDropOptions";
        public IEnumerable<object> DraggedItems { get; set; }
        public object DragVisual { get; set; }
        public DropAction DropAction { get; set; }
    }

    public class TreeViewDragVisual
    {
        public bool IsDropPossible { get; set; }
        public object DropActionText { get; set; }
        public DataTemplate DropTargetTemplate { get; set; }
    }
}

namespace Telerik.Windows.DragDrop
{
    public class DragEventArgs(System.Windows.DragEventArgs args) : RoutedEventArgs
    {
        public IDataObject Data => args.Data;
        public DragDropEffects Effects { get => args.Effects; set => args.Effects = value; }
    }

    public delegate void DragEventHandler(object sender, DragEventArgs e);

    public static class DragDropManager
    {
        public static void AddDragOverHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false) =>
            Add(element, UIElement.DragOverEvent, handler, handledEventsToo);

        public static void AddDropHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false) =>
            Add(element, UIElement.DropEvent, handler, handledEventsToo);

        public static void AddDragEnterHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false) =>
            Add(element, UIElement.DragEnterEvent, handler, handledEventsToo);

        public static void AddDragLeaveHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false) =>
            Add(element, UIElement.DragLeaveEvent, handler, handledEventsToo);

        // The effect the handler sets is the one the drag shows; WPF's handler marks the event handled.
        private static void Add(DependencyObject element, RoutedEvent routedEvent, DragEventHandler handler, bool handledEventsToo) =>
            ((UIElement)element).AddHandler(routedEvent, new System.Windows.DragEventHandler((s, e) =>
            {
                handler(s, new DragEventArgs(e));
                e.Handled = true;
            }), handledEventsToo);
    }

    public static class DragDropPayloadManager
    {
        public static object GetDataFromObject(IDataObject data, string format) =>
            data != null && data.GetDataPresent(format) ? data.GetData(format) : null;
    }
}

// Stand-in for Telerik UI for WPF: docking on plain panels (no floating or drag docking); panes keep their content and state.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls.Docking
{
    /// <summary>
    /// Only Top is defined, unlike Telerik's DockPosition, which also has Left, Right, Bottom and
    /// Center.
    /// </summary>
    public enum DockPosition { Top }

    /// <summary>
    /// Only DockedRight is defined, unlike Telerik's DockState, which also has DockedLeft,
    /// DockedTop, DockedBottom and Floating.
    /// </summary>
    public enum DockState { DockedRight }
}

namespace Telerik.Windows.Controls
{
    // The split containers of Items dock to the sides at their InitialPosition; the DocumentHost fills the rest.
    public partial class RadDocking : DockPanel
    {
        public static readonly DependencyProperty SerializationTagProperty =
            DependencyProperty.RegisterAttached("SerializationTag", typeof(string), typeof(RadDocking));

        private object _documentHost;

        public RadDocking() => Items.CollectionChanged += (s, e) => Arrange();

        public static void SetSerializationTag(DependencyObject element, string value) => element.SetValue(SerializationTagProperty, value);

        public ObservableCollection<object> Items { get; } = new();

        public object DocumentHost
        {
            get => _documentHost;
            set { _documentHost = value; Arrange(); }
        }

        public IEnumerable<RadPane> Panes => Items.Prepend(DocumentHost).SelectMany(PanesOf);

        private static IEnumerable<RadPane> PanesOf(object item) => item switch
        {
            RadPane pane => new[] { pane },
            ItemsControl container => container.Items.Cast<object>().SelectMany(PanesOf),
            _ => Enumerable.Empty<RadPane>()
        };

        private void Arrange()
        {
            Children.Clear();
            foreach (var container in Items.OfType<RadSplitContainer>())
            {
                SetDock(container, container.InitialPosition switch { DockState.DockedRight => Dock.Right, _ => Dock.Left });
                Children.Add(container);
            }
            if (DocumentHost is UIElement host)
                Children.Add(host);
        }
    }

    public class RadSplitContainer : ItemsControl
    {
        public RadSplitContainer() => ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(UniformGrid)));

        public DockState InitialPosition { get; set; }
    }

    // Hidden only when all its panes are hidden.
    public class RadPaneGroup : TabControl
    {
        /// <summary>
        /// The dockPosition argument is ignored, so the pane always becomes one more tab of this
        /// group; Telerik instead docks it beside the group for a side position.
        /// </summary>
        public void AddItem(RadPane pane, DockPosition dockPosition)
        {
            Items.Add(pane);
            if (SelectedItem == null && !pane.IsHidden)
                SelectedItem = pane;
            UpdateVisibility();
        }

        internal void UpdateVisibility() =>
            Visibility = Items.OfType<RadPane>().Any(p => !p.IsHidden) ? Visibility.Visible : Visibility.Collapsed;
    }

    // A tab of its group: Title is the header, the close button (Themes/Generic.xaml) hides the pane.
    public class RadPane : TabItem
    {
        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.Register(nameof(IsHidden), typeof(bool),
            typeof(RadPane), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsHiddenChanged));
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool),
            typeof(RadPane), new PropertyMetadata(false, OnIsActiveChanged));

        static RadPane() => DefaultStyleKeyProperty.OverrideMetadata(typeof(RadPane), new FrameworkPropertyMetadata(typeof(RadPane)));

        public string Title { get => Header as string; set => Header = value; }
        public bool CanUserClose { get; set; } = true;
        public bool CanDockInDocumentHost { get; set; } = true;
        public bool IsHidden { get => (bool)GetValue(IsHiddenProperty); set => SetValue(IsHiddenProperty, value); }
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_Close") is Button close)
                close.Click += (s, e) => IsHidden = true;
        }

        private static void OnIsHiddenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (RadPane)d;
            pane.Visibility = pane.IsHidden ? Visibility.Collapsed : Visibility.Visible;
            if (ItemsControl.ItemsControlFromItemContainer(pane) is not RadPaneGroup group)
                return;
            if (!pane.IsHidden)
                pane.IsSelected = true;
            else if (pane.IsSelected)
                group.SelectedItem = group.Items.OfType<RadPane>().FirstOrDefault(p => !p.IsHidden);
            group.UpdateVisibility();
        }

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (RadPane)d;
            if (!pane.IsActive)
                return;
            pane.IsSelected = true;
            (pane.Content as IInputElement)?.Focus();
        }
    }

    public class RadDocumentPane : RadPane { }
}

// Stand-in for Telerik UI for WPF: the grid view on a WPF DataGrid; its columns are Telerik-style columns kept in step with the DataGrid's.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewRow : DataGridRow { }
}

namespace Telerik.Windows.Controls
{
    public class RadGridView : DataGrid
    {
        public RadGridView()
        {
            CanUserAddRows = false;
            Columns.CollectionChanged += OnColumnsChanged;
        }

        public new GridViewColumnCollection Columns { get; } = new();
        /// <summary>
        /// This only keeps its value and no group panel is shown; Telerik shows the panel by
        /// default.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        public Visibility FrozenColumnsSplitterVisibility { get; set; }

        public bool ShowColumnHeaders
        {
            get => HeadersVisibility.HasFlag(DataGridHeadersVisibility.Column);
            set => HeadersVisibility = value ? HeadersVisibility | DataGridHeadersVisibility.Column : HeadersVisibility & ~DataGridHeadersVisibility.Column;
        }

        public Visibility RowIndicatorVisibility
        {
            get => HeadersVisibility.HasFlag(DataGridHeadersVisibility.Row) ? Visibility.Visible : Visibility.Collapsed;
            set => HeadersVisibility = value == Visibility.Visible ? HeadersVisibility | DataGridHeadersVisibility.Row : HeadersVisibility & ~DataGridHeadersVisibility.Row;
        }

        public new GridLinesVisibility GridLinesVisibility
        {
            set => base.GridLinesVisibility = Enum.Parse<DataGridGridLinesVisibility>(value.ToString());
        }

        protected override DependencyObject GetContainerForItemOverride() => new GridViewRow();

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.Columns.Clear();
            foreach (var column in Columns)
                base.Columns.Add(column);
        }
    }

    /// <summary>
    /// Only None is defined, unlike Telerik, which also has Horizontal, Vertical and Both. The
    /// setter above maps it by name onto DataGridGridLinesVisibility.
    /// </summary>
    public enum GridLinesVisibility { None }

    public class GridViewColumnCollection : ObservableCollection<GridViewColumn> { }

    // A template column; IsVisible shows or hides it.
    public class GridViewColumn : DataGridTemplateColumn
    {
        public bool IsVisible
        {
            get => Visibility == Visibility.Visible;
            set => Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    // Shows the value DataMemberBinding reads, unless a CellTemplate is given.
    public class GridViewDataColumn : GridViewColumn
    {
        public BindingBase DataMemberBinding { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null || DataMemberBinding == null)
                return base.GenerateElement(cell, dataItem);
            return CreateElement(DataMemberBinding);
        }

        protected virtual FrameworkElement CreateElement(BindingBase binding)
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, binding);
            return text;
        }
    }

    public class GridViewCheckBoxColumn : GridViewDataColumn
    {
        protected override FrameworkElement CreateElement(BindingBase binding)
        {
            var box = new CheckBox { IsEnabled = false, HorizontalAlignment = HorizontalAlignment.Center };
            box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
            return box;
        }
    }
}

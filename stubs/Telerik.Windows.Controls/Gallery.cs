// Stand-in for Telerik UI for WPF: the ribbon gallery (a list box of fixed-size items) and the watermarked text box.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls.Primitives
{
    public class ItemsControlSelector : ListBox { }
}

namespace Telerik.Windows.Controls
{
    public class RadRibbonGallery : ItemsControlSelector
    {
        public RadRibbonGallery()
        {
            SelectionHelper = new GallerySelection(this);
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, System.Windows.Controls.ScrollBarVisibility.Disabled);
            ItemContainerStyle = new Style(typeof(ListBoxItem))
            {
                Setters =
                {
                    new Setter(WidthProperty, new System.Windows.Data.Binding(nameof(ItemWidth)) { RelativeSource = new System.Windows.Data.RelativeSource { AncestorType = typeof(RadRibbonGallery) } }),
                    new Setter(HeightProperty, new System.Windows.Data.Binding(nameof(ItemHeight)) { RelativeSource = new System.Windows.Data.RelativeSource { AncestorType = typeof(RadRibbonGallery) } })
                }
            };
        }

        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(nameof(ItemWidth), typeof(double), typeof(RadRibbonGallery), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(nameof(ItemHeight), typeof(double), typeof(RadRibbonGallery), new PropertyMetadata(double.NaN));

        public double ItemWidth { get => (double)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public double ItemHeight { get => (double)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        /// <summary>
        /// This sets the gallery's own Width. The popup viewport sizes below only keep their
        /// values, since no popup is shown.
        /// </summary>
        public double ViewportWidth { get => Width; set => Width = value; }
        public double PopupViewportWidth { get; set; }
        public double PopupViewportHeight { get; set; }
        public System.Windows.Media.ImageSource Icon { get; set; }
        public GallerySelection SelectionHelper { get; }

        public class GallerySelection(RadRibbonGallery gallery)
        {
            public void ClearSelection() => gallery.SelectedItem = null;
        }
    }

    public class RadWatermarkTextBox : TextBox
    {
        /// <summary>
        /// The watermark becomes the tooltip, whereas Telerik shows it inside the empty text box.
        /// </summary>
        public object WatermarkContent { get => ToolTip; set => ToolTip = value; }
    }
}
